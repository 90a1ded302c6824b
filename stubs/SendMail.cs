// Stand-in for the company's mail server, which is not part of this program. Messages are sent with
// System.Net.Mail as the settings in Web.config (system.net/mailSettings) say; here they are written
// as .eml files to the pickup folder, taken relative to the site's folder (../.data/mail), where a
// test can read them.
using System.Configuration;
using System.IO;
using System.Net.Configuration;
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
                var settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                if (settings != null && settings.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                {
                    var folder = settings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = Path.GetFullPath(Path.Combine(HttpRuntime.AppDomainAppPath, folder));
                    Directory.CreateDirectory(client.PickupDirectoryLocation);
                }
                if (message.From == null && settings != null) message.From = new MailAddress(settings.From);
                client.Send(message);
            }
        }
    }
}
