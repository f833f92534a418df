/*
 * Runs end-to-end account tests against the running site, covering sign-up, sign-in, posting,
 * editing, deleting and city search through Site's HTTP helpers. Every test creates uniquely named
 * users, ads or cities, so leftover rows from earlier runs cannot match. Ad ids are scraped from
 * the timeline HTML.
 */
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Takes the id from the RetrieveImage link that sits just before the bold company name; for
    /// example, "RetrieveImage/17" alt="" width="200" /&gt; &lt;b&gt;Bikeshop gives 17. If no ad
    /// matches, the empty group makes int.Parse throw FormatException.
    /// </summary>
    static int AdId(string timeline, string company) =>
        int.Parse(Regex.Match(timeline, "RetrieveImage/(\\d+)\" alt=\"\" width=\"200\" />\\s*<b>" + company).Groups[1].Value);

    [Fact]
    public async Task SignUpThenSignInLandsOnTimelineWithUserIdCookie()
    {
        // Redirects are not followed, so each reply's Location header can be checked.
        var browser = Site.Browser(followRedirects: false);
        foreach (string page in new[] { "/account/timeline", "/account/postAd" })
            Assert.Contains("/account/signin", (await browser.GetAsync(page)).Headers.Location.OriginalString);
        Assert.Contains("action=\"/account/insert\"", await browser.GetStringAsync("/account/signup"));
        Assert.Contains("action=\"/account/verify\"", await browser.GetStringAsync("/account/signin"));
        string name = Site.Unique("alice");
        await browser.SignUp(name, name + "@example.com", "pw1");
        var response = await browser.SignIn(name + "@example.com", "pw1");
        Assert.Equal("/account/timeline", response.Headers.Location.OriginalString);
        // The sign-in reply itself sets the userID cookie.
        Assert.Contains(response.Headers.GetValues("Set-Cookie"), c => c.StartsWith("userID="));
        Assert.Contains("Signed in as " + name + "@example.com", await browser.GetStringAsync("/account/timeline"));
    }

    [Fact]
    public async Task WrongPasswordGoesBackToSignIn()
    {
        var browser = Site.Browser(followRedirects: false);
        string name = Site.Unique("carol");
        await browser.SignUp(name, name + "@example.com", "right");
        var response = await browser.SignIn(name + "@example.com", "wrong");
        Assert.Equal("/account/signin", response.Headers.Location.OriginalString);
        // TryGetValues fails when there is no Set-Cookie header at all, and an empty collection is
        // checked instead.
        Assert.DoesNotContain(response.Headers.TryGetValues("Set-Cookie", out var cookies) ? cookies : [], c => c.StartsWith("userID="));
    }

    [Fact]
    public async Task CheckNameTellsTakenFromFree()
    {
        var browser = Site.Browser();
        string name = Site.Unique("dave");
        await browser.SignUp(name, name + "@example.com", "pw");
        // checkName replies with a JSON string: the name if it is taken, "" if it is free.
        Assert.Equal("\"" + name + "\"", await browser.GetStringAsync("/account/checkName?name=" + name));
        Assert.Equal("\"\"", await browser.GetStringAsync("/account/checkName?name=" + Site.Unique("free")));
    }

    [Fact]
    public async Task PostedAdShowsOnTimelineWithItsPhoto()
    {
        var member = await Site.Member();
        byte[] photo = { 1, 2, 3, 4, 5 };
        await member.PostAd("Bikeshop", Site.Unique("city"), "bikes", photo);
        string timeline = await member.GetStringAsync("/account/timeline");
        Assert.Contains("Bikeshop details", timeline);
        // The image endpoint must return the uploaded bytes unchanged.
        Assert.Equal(photo, await member.GetByteArrayAsync("/account/RetrieveImage/" + AdId(timeline, "Bikeshop")));
    }

    [Fact]
    public async Task EditChangesFilledFieldsAndKeepsEmptyOnes()
    {
        var member = await Site.Member();
        await member.PostAd("Oldname", "Lyon", "books", new byte[] { 9 });
        int id = AdId(await member.GetStringAsync("/account/timeline"), "Oldname");
        // The edit form is pre-filled with the stored values.
        Assert.Contains("value=\"Oldname\"", await (await member.PostAsync("/account/updatePost/" + id, null)).Content.ReadAsStringAsync());

        var content = new MultipartFormDataContent();
        // Empty text fields, plus a file part with an empty filename, stand for fields left blank.
        foreach (var (name, value) in new[] { ("phone", "777"), ("company", "Newname"), ("details", ""), ("price", ""), ("city", ""), ("address", "") })
            content.Add(new StringContent(value), name);
        var noFile = new ByteArrayContent([]);
        noFile.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse("form-data; name=\"ImageData\"; filename=\"\"");
        content.Add(noFile);
        // A save sent by a different member must leave the ad unchanged.
        await (await Site.Member()).PostAsync("/account/saveUpdatedData/" + id, content);
        Assert.Contains("<b>Oldname</b>", await member.GetStringAsync("/account/timeline"));
        // The owner's identical save then applies.
        await member.PostAsync("/account/saveUpdatedData/" + id, content);

        string timeline = await member.GetStringAsync("/account/timeline");
        // Only phone and company change; details, price, address, city and the photo keep their
        // original posted values.
        Assert.Contains("<b>Newname</b> Oldname details\n            Price: 40, phone: 777, 1 Main Street Lyon (books)", timeline);
        Assert.Equal(new byte[] { 9 }, await member.GetByteArrayAsync("/account/RetrieveImage/" + id));
    }

    [Fact]
    public async Task DeletedAdIsGoneFromTimeline()
    {
        var member = await Site.Member();
        await member.PostAd("Sofaco", "Nice", "furniture", new byte[] { 7 });
        await member.PostAd("Tableco", "Nice", "furniture", new byte[] { 8 });
        await member.GetAsync("/account/deletePost/" + AdId(await member.GetStringAsync("/account/timeline"), "Sofaco"));
        // A different member's delete must not remove Tableco.
        await (await Site.Member()).GetAsync("/account/deletePost/" + AdId(await member.GetStringAsync("/account/timeline"), "Tableco"));
        string timeline = await member.GetStringAsync("/account/timeline");
        Assert.DoesNotContain("Sofaco", timeline);
        Assert.Contains("Tableco", timeline);
    }

    [Fact]
    public async Task SearchCategoryReturnsTheAdsOfThatCityOnly()
    {
        var member = await Site.Member();
        string city = Site.Unique("city"), other = Site.Unique("city");
        await member.PostAd("Herecars", city, "vehicles", new byte[] { 1 });
        await member.PostAd("Therecars", other, "vehicles", new byte[] { 1 });
        Assert.Contains("/account/searchCategory?cat=", await member.GetStringAsync("/account/search"));
        // The cat parameter is given a city, and the JSON must list only that city's ad.
        string json = await Site.Browser().GetStringAsync("/account/searchCategory?cat=" + city);
        Assert.Contains("\"Company\":\"Herecars\"", json);
        Assert.DoesNotContain("Therecars", json);
    }
}
