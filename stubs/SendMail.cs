// Stand-in for the company's mail server, which is not part of this program. Messages are sent with
// System.Net.Mail as the settings in Web.config (system.net/mailSettings) say; here they are written
// as .eml files to the pickup folder, taken relative to the site's folder when not absolute
// (../.data/mail), where a test can read them.
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace BELTETRA.Message
{
    public static class SendMail
    {
        /// <summary>
        /// 发送 HTML 邮件：收件地址以逗号分隔，抄送可空
        /// </summary>
        public static void SendMailnew(string to, string body, string cc, string subject)
        {
            using (var message = new MailMessage())
            using (var client = new SmtpClient())
            {
                message.To.Add(to);
                if (!string.IsNullOrEmpty(cc)) message.CC.Add(cc);
                message.Subject = subject;
                message.SubjectEncoding = message.BodyEncoding = Encoding.UTF8;
                message.Body = body;
                message.IsBodyHtml = true;
                if (client.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory && !Path.IsPathRooted(client.PickupDirectoryLocation ?? ""))
                {
                    client.PickupDirectoryLocation = Path.GetFullPath(Path.Combine(HttpRuntime.AppDomainAppPath, client.PickupDirectoryLocation ?? "../.data/mail"));
                    Directory.CreateDirectory(client.PickupDirectoryLocation);
                }
                client.Send(message);
            }
        }
    }
}
