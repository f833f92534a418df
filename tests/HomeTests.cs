/*
 * Checks home page navigation: signed out, it links to sign-in and not to the timeline; signed in,
 * the reverse. It also checks that the about page is served.
 */
using Xunit;

public class HomeTests
{
    [Fact]
    public async Task HomePageShowsSignInWhenSignedOutAndTimelineWhenSignedIn()
    {
        string page = await Site.Browser().GetStringAsync("/");
        // &#39; is the HTML-encoded apostrophe in the page title.
        Assert.Contains("<title>Ad&#39;s Globe a free classified", page);
        Assert.Contains("href=\"account/signin\"", page);
        Assert.DoesNotContain("/account/timeline", page);

        page = await (await Site.Member()).GetStringAsync("/");
        Assert.Contains("href=\"/account/timeline\"", page);
        Assert.DoesNotContain("href=\"account/signin\"", page);
    }

    [Fact]
    public async Task AboutPageIsServed()
    {
        string page = await Site.Browser().GetStringAsync("/home/about");
        Assert.Contains("<title>About Ad&#39;s Globe</title>", page);
    }
}
