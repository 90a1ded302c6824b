/*
 * Generates 400 heavy-buyer card numbers and stores each one through CrmHeavyBuyerNumService. Each
 * source code is encrypted from a prefix, the current timestamp and the loop counter. The card
 * number is the first 16 characters of the uppercased MD5 hex of that source code.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BELTETRA.Core.Tools;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers.Distributors
{
    public class CreateCardNumController : BaseController
    {
        private readonly BELTETRA.Biz.Vacation.CrmHeavyBuyerNumService _service;
        public CreateCardNumController()
        {
            _service = new BELTETRA.Biz.Vacation.CrmHeavyBuyerNumService();
        }
        public void Num()
        {
            // The time is read once, so all 400 codes share the timestamp and differ only by the
            // counter.
            DateTime now = DateTime.Now;
            for (int num = 1; num <= 400; num++)
            {
                var model = new BELTETRA.NewModels.Model.Vacation.CrmHeavyBuyerNumModel() { SourceCode = Crypto.EnCodeString("MD" + now + num) };
                model.CardNum = GetMd5HashHex(model.SourceCode).ToUpper().Substring(0, 16);
                _service.AddHeavyBuyerNum(model);
            }
        }

        public static string GetMd5HashHex(string input)
        {
            var md5 = new MD5CryptoServiceProvider();
            var bytes = md5.ComputeHash(Encoding.Default.GetBytes(input));
            // Uri.HexEscape writes each byte as '%' plus two uppercase hex digits, so byte 0x3A
            // becomes "%3A"; removing '%' and lowercasing gives a 32-character digest.
            string results = bytes.Aggregate("", (current, t) => current + Uri.HexEscape((char)t));
            results = results.Replace("%", "");
            results = results.ToLower();
            return results;
        }
    }
}
