///////////////////////////////////
// Server Recv Comm

using UnityEngine;

namespace lormevex
{
    /// <summary>
    /// Command names kept as string constants. The upper-case commands use their own names as
    /// values, but the lower-case group below does not, so every value must stay exactly as
    /// written.
    /// </summary>
    public class COMM
    {
        /// <summary>
        /// Values are compared as exact, case-sensitive strings, so changing the case of a value
        /// creates a different command.
        /// </summary>
        public const string AUTH = "AUTH";
        public const string INIT = "INIT";
        public const string LIFETICK = "LIFETICK";
        public const string START = "START";
        public const string FINISH = "FINISH";
        public const string BUYLIFE = "BUYLIFE";
        public const string BUYCOIN = "BUYCOIN";
        public const string BUYITEMS = "BUYITEMS";
        public const string INVITEDLIST = "INVITEDLIST";  // 라인초대 기록리스트
        public const string INVITEFRIEND = "INVITEFRIEND"; // 라인초대
        public const string SENDLIFE = "SENDLIFE";
        public const string LIFEMSGLIST = "LIFEMSGLIST";
        public const string ACCEPTLIFE = "ACCEPTLIFE";
        public const string GIFTGOLDTO = "GIFTGOLDTO";  // 날 등록한 사람에게 코인 선물하기
        public const string ACCEPTGOLD = "ACCEPTGOLD";  // 선물 수락하기
        public const string SYSTEMGIFT = "SYSTEMGIFT";  // 이벤트 보상.. 
        public const string REMOVEDATA = "REMOVEDATA";
        public const string PAYMENT = "PAYMENT"; // 결재..

        public const string EVENT = "EVENT"; // 일일보상..
        public const string AGREE = "AGREE"; // 미성년자 동의..

        //코매치게임(async game)
        public const string COACC = "COACC";                 // 라인 접속시, DB ID 정보 요청 
        /// <summary>
        /// Each COGAME command is a separate string; the shared prefix does not group them in any
        /// way in code.
        /// </summary>
        public const string COGAMELIST = "COGAMELIST";
        public const string COGAMECREATE = "COGAMECREATE";
        public const string COGAMERESPOND = "COGAMERESPOND";
        public const string COGAMESTART = "COGAMESTART";
        public const string COGAMEFINISH = "COGAMEFINISH";
        public const string COGAMERETRY = "COGAMERETRY";
        public const string COGAMEREQUEST = "COGAMEREQUEST";  // 게임 조회(결과 포함)
        public const string COGAMERESULT = "COGAMERESULT";
        public const string COGAMEMSGREQ = "COGAMEMSGREQ";  // 상대방에게 게임하자고 메시지 보내기


        /// <summary>
        /// These values are not spelled from their constant names and must be kept character for
        /// character, including the one for KAKAO_LOGINCHECK.
        /// </summary>
        public const string KAKAO_LOGINCHECK = "kakao_loginCekck";
        public const string KAKAO_LOGIN = "kakao_login";
        public const string KAKAO_LOGOUT = "kakao_logout";

        /// <summary>
        /// This group uses lower case with underscores, unlike the upper-case command names above.
        /// </summary>
        public const string SERVER_CHECK = "server_check";

        public const string DETAILS = "details"; //기기 사양
        //==============================
        public const string LINE_INIT = "line_init"; //라인 유저 정보 등록
        public const string LINE_HSP_BUY = "line_hsp_buy"; //라인 결제 


    }

}
