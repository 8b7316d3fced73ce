/*
 * Response carrying a list of MemberInfo entries and a rank string; its constructor is empty.
 */
using System.Collections.Generic;


namespace Clan
{
	public class ReadTopMemberResponse : ClanBaseResponse
	{
        public ReadTopMemberResponse()
        {
        }
        public List<MemberInfo> members { get; set; }
        public string rank { get; set; }
    }
}
