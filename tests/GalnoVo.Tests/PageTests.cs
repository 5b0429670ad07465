/*
 * Fetches server-rendered pages through Api.GetPage and checks only that each page's text holds a
 * marker string, such as its title, push type names or the form's id.
 */
using Xunit;

namespace GalnoVo.Tests
{
    public class PageTests
    {
        [Fact]
        public void HomeIndexShowsItsTitle()
        {
            Assert.Contains("<title>Home Page</title>", Api.GetPage("Home/Index"));
        }

        [Fact]
        public void NotificationMatrixListsEachPushType()
        {
            string page = Api.GetPage("Home/NotificationMatrix");
            Assert.Contains("Friend Request", page);
            Assert.Contains("Tagged", page);
        }

        [Fact]
        public void WebFormPageHasItsForm()
        {
            Assert.Contains("id=\"form1\"", Api.GetPage("indes.aspx"));
        }
    }
}
