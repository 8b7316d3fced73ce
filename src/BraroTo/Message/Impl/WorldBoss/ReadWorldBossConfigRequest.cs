/*
 * Reads the world-boss config by sending a long timestamp; the reply holds one WorldBossConfig and
 * is the base of JoinWorldBossResponse.
 */
using BraroTo.Data;
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl.WorldBoss
{
    public class ReadWorldBossConfigRequest : BaseRequest
    {
        public ReadWorldBossConfigRequest() : base(AbiRequestType.READ_WORLD_BOSS_CONFIG) { }

        
        public long timestamp { get; set; }
    }

    public class ReadWorldBossConfigResponse: BaseResponse
    {
        public ReadWorldBossConfigResponse() { }

        public WorldBossConfig boss { get; set; }
    }
}
