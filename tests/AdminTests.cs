using Xunit;

public class AdminTests
{
    [Fact]
    public async Task MessageSentThroughContactFormShowsOnDashboard()
    {
        var browser = Site.Browser();
        Assert.Contains("action=\"/home/saveMessage\"", await browser.GetStringAsync("/home/contact"));
        string subject = Site.Unique("subject");
        var response = await browser.Form("/home/saveMessage", "Name", "Eve", "Email", "eve@example.com", "Subject", subject, "Msg", "Hello there");
        Assert.Equal("/", response.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("<td>eve@example.com</td><td>" + subject + "</td><td>Hello there</td>", await browser.GetStringAsync("/admin/dashboard"));
    }

    [Fact]
    public async Task AdminSignInLandsOnDashboard()
    {
        var browser = Site.Browser();
        if (await browser.GetStringAsync("/account/checkName?name=admin") == "\"\"")
            await browser.SignUp("admin", "admin@classifieds.example", "admin");
        var response = await browser.SignIn("admin@classifieds.example", "admin");
        Assert.Equal("/admin/dashboard", response.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("<title>Dashboard Ad&#39;s Globe</title>", await response.Content.ReadAsStringAsync());
    }
}
