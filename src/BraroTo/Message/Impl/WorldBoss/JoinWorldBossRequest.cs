/*
 * Sends a boss id and a left flag. The reply reuses ReadWorldBossConfigResponse, so it carries the
 * boss config.
 */
using BraroTo.Data;
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl.WorldBoss
{
    public class JoinWorldBossRequest : BaseRequest
    {
        public JoinWorldBossRequest() : base(AbiRequestType.JOIN_WORLD_BOSS) { }

        public int bossId { get; set; }

        public bool left { get; set; }
    }

    public class JoinWorldBossResponse : ReadWorldBossConfigResponse
    {
        public JoinWorldBossResponse() { }
    }
}
