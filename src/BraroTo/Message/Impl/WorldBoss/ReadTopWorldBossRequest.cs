/*
 * Asks for the top list of one world boss, sized by size, plus an id string. The response returns
 * the records and the rank as a string, and DamageWorldBossResponse extends it.
 */
using BraroTo.Data;
using GameDevWare.Serialization;
using System.Collections.Generic;

namespace BraroTo.Message.Impl.WorldBoss
{
    public class ReadTopWorldBossRequest: BaseRequest
    {
        public ReadTopWorldBossRequest() : base(AbiRequestType.READ_TOP_WORLD_BOSS) { }
        
        public string id { get; set; }

        public int bossId { get; set; }

        public int size { get; set; }
    }

    public class ReadTopWorldBossResponse: BaseResponse
    {
        public ReadTopWorldBossResponse() { }
        
        public List<WorldBossUser> records { get; set; }


        public string rank { get; set; }
    }
}
