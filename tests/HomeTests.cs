/*
 * Checks the home page, the routing of api addresses and the error page of the running site.
 */
using System.Net;
using Xunit;

namespace HelloWorld.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomePageShowsTheControllersMessageAndTheId()
        {
            Assert.Contains("This is a string created in the controller", Site.Text("/"));

            var page = Site.Text("/Home/Index/42");
            Assert.Contains("This is a string created in the controller", page);
            Assert.Contains("42", page);
        }

        [Fact]
        public void ApiAddressesAreTakenByTheWebApiRoute()
        {
            var response = Site.Get("/api/Home");

            // A 404 without the controller's text shows that /api/Home is not answered by the MVC
            // home controller.
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.DoesNotContain("created in the controller", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void AnErrorShowsTheErrorViewWithoutAStackTrace()
        {
            // Moving the database file away makes the contact page fail, so the site must answer
            // 500 with its generic error view and no stack trace.
            var aside = Site.Database + ".aside";
            System.IO.File.Move(Site.Database, aside);
            try
            {
                var response = Site.Get("/Home/ContactUs");
                var page = response.Content.ReadAsStringAsync().Result;

                Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
                Assert.Contains("an error occurred while processing your request", page);
                Assert.DoesNotContain("Stack", page);
            }
            finally
            {
                // Deletes whatever file the failed request left at the path before putting the
                // real database back.
                System.IO.File.Delete(Site.Database);
                System.IO.File.Move(aside, Site.Database);
            }
        }
    }
}
