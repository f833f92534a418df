/*
 * Provides helpers that let tests act as browsers. Each Browser gets its own cookie jar, so
 * sign-in state persists across its requests and stays separate between clients. Form posts
 * alternating name/value pairs as a url-encoded body. SignUp and SignIn are built on Form, PostAd
 * sends a multipart form, and Member chains sign-up and sign-in on a fresh browser.
 */
using System.Net;
using System.Net.Http.Headers;
using Xunit;

// Talks to the running site at http://127.0.0.1:8080 (started by run.sh) as a browser would.
public static class Site
{
    public static HttpClient Browser(bool followRedirects = true) =>
        new HttpClient(new HttpClientHandler { AllowAutoRedirect = followRedirects, CookieContainer = new CookieContainer() })
        { BaseAddress = new Uri("http://127.0.0.1:8080") };

    /// <summary>
    /// Appends the first 12 hex digits of a new GUID, so "alice" becomes alice followed by 12 hex
    /// characters.
    /// </summary>
    public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 12);

    public static Task<HttpResponseMessage> Form(this HttpClient browser, string url, params string[] fields)
    {
        var pairs = new List<KeyValuePair<string, string>>();
        // fields alternates names and values; an odd count makes fields[i + 1] throw
        // IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2) pairs.Add(new(fields[i], fields[i + 1]));
        return browser.PostAsync(url, new FormUrlEncodedContent(pairs));
    }

    public static async Task SignUp(this HttpClient browser, string name, string email, string password) =>
        await browser.Form("/account/insert", "Name", name, "Email", email, "Password", password);

    public static async Task<HttpResponseMessage> SignIn(this HttpClient browser, string email, string password) =>
        await browser.Form("/account/verify", "Email", email, "Password", password);

    // Posts an ad through the postAd form, as the signed-in member of this browser.
    public static async Task PostAd(this HttpClient member, string company, string city, string category, byte[] photo)
    {
        // A signed-out browser follows the redirect to sign-in, so this assertion fails unless the
        // member is signed in.
        Assert.Contains("action=\"/account/saveTimeLineData\"", await member.GetStringAsync("/account/postAd"));
        var content = new MultipartFormDataContent();
        foreach (var (name, value) in new[] { ("company", company), ("details", company + " details"), ("phone", "555"),
                                              ("address", "1 Main Street"), ("city", city), ("price", "40"), ("category", category) })
            content.Add(new StringContent(value), name);
        var file = new ByteArrayContent(photo);
        file.Headers.ContentType = new MediaTypeHeaderValue("image/jpeg");
        // Giving a filename makes this part a file upload named ImageData.
        content.Add(file, "ImageData", "photo.jpg");
        (await member.PostAsync("/account/saveTimeLineData", content)).EnsureSuccessStatusCode();
    }

    // A new member, signed up and signed in: the browser then holds the email and userID cookies.
    public static async Task<HttpClient> Member()
    {
        var browser = Browser();
        string name = Unique("member");
        await browser.SignUp(name, name + "@example.com", "secret");
        // The redirect after sign-in is followed, and the cookies it sets stay in this browser's
        // container.
        await browser.SignIn(name + "@example.com", "secret");
        return browser;
    }
}
