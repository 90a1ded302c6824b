// Stand-in for the SMS gateway, which is not part of this program. Instead of sending, it records each
// message (number and text) in the SmsMessage table of the site's own database (db/31-callcenter.sql).
using System;
using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Message
{
    public static class SmsClient
    {
        public static void SendMessage(string mobile, string content)
        {
            using (var db = DBTools.Open())
                db.Execute("insert into SmsMessage (Mobile, Content, SendDate) values (@mobile, @content, @now)", new { mobile, content, now = DateTime.Now });
        }
    }
}
