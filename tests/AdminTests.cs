/*
 * Tests the admin area: a contact message must reach the dashboard only for the admin, and admin
 * sign-in must land there. SignInAsAdmin signs up the admin only when checkName reports the name
 * as free, so the same run works on a fresh or a reused database. Its credentials have to match
 * the site's adminEmail and adminPassword settings for the dashboard to open.
 */
using Xunit;

public class AdminTests
{
    static async Task<HttpResponseMessage> SignInAsAdmin(HttpClient browser)
    {
        if (await browser.GetStringAsync("/account/checkName?name=admin") == "\"\"")
            await browser.SignUp("admin", "admin@classifieds.example", "admin");
        return await browser.SignIn("admin@classifieds.example", "admin");
    }

    [Fact]
    public async Task MessageSentThroughContactFormShowsOnDashboardToAdminOnly()
    {
        var browser = Site.Browser();
        Assert.Contains("action=\"/home/saveMessage\"", await browser.GetStringAsync("/home/contact"));
        string subject = Site.Unique("subject");
        var response = await browser.Form("/home/saveMessage", "Name", "Eve", "Email", "eve@example.com", "Subject", subject, "Msg", "Hello there");
        Assert.Equal("/", response.RequestMessage.RequestUri.AbsolutePath);
        // Neither a signed-out visitor nor an ordinary member may see the message.
        Assert.DoesNotContain(subject, await browser.GetStringAsync("/admin/dashboard"));
        Assert.DoesNotContain(subject, await (await Site.Member()).GetStringAsync("/admin/dashboard"));
        await SignInAsAdmin(browser);
        Assert.Contains("<td>eve@example.com</td><td>" + subject + "</td><td>Hello there</td>", await browser.GetStringAsync("/admin/dashboard"));
    }

    [Fact]
    public async Task AdminSignInLandsOnDashboard()
    {
        var response = await SignInAsAdmin(Site.Browser());
        // The redirect after sign-in is followed, so RequestUri is the final page.
        Assert.Equal("/admin/dashboard", response.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("<title>Dashboard Ad&#39;s Globe</title>", await response.Content.ReadAsStringAsync());
    }
}
