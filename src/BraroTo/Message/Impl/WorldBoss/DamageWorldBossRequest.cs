/*
 * Reports world-boss damage with the player's entry and a list size. The reply inherits top
 * records and rank and adds the boss state.
 */
using BraroTo.Data;
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl.WorldBoss
{
    public class DamageWorldBossRequest : BaseRequest
    {
        public DamageWorldBossRequest() : base(AbiRequestType.DAMAGE_WORLD_BOSS) { }

        public WorldBossUser user { get; set; }

        public int size { get; set; }
    }

    public class DamageWorldBossResponse: ReadTopWorldBossResponse
    {
        public DamageWorldBossResponse() { }


        public WorldBossConfig boss { get; set; }
    }
}
