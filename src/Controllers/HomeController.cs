/*
 * Serves the home page and a contact form. GET renders an empty Message; POST binds the posted
 * fields to a Message, calls its Save, and redisplays the same form with the result.
 */
using System.Web.Mvc;
using HelloWorld.Code.DataAccess;

namespace HelloWorld.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index(string id)
        {
            ViewData["Message"] = "This is a string created in the controller";
            ViewBag.Id = id;

            return View();
        }

        [HttpGet]
        public ActionResult ContactUs()
        {
            return View(new Message());
        }

        [HttpPost]
        public ActionResult ContactUs(Message message)
        {
            string saveResultMessage;
            // False covers both a rejected contact reason and a failed save; only the message text
            // tells them apart.
            ViewBag.SaveResult = message.Save(out saveResultMessage);
            ViewBag.SaveResultMessage = saveResultMessage;

            return View(message);
        }
    }
}
