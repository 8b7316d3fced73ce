/*
 * Extends ReadClanInfoResponse with a list of MemberInfo entries and a rank string.
 */
using System.Collections.Generic;

namespace Clan
{
    public class ReadFullClanInfoResponse : ReadClanInfoResponse
    {
        public List<MemberInfo> members { get; set; }
        public string rank { get; set; }        
    }
}
