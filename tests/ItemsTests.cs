/*
 * Tests item browsing. The /Items/{category} shortcut must show only ads of that category.
 * searchResult must require both the word and the city when both are given, and only the city when
 * the word is empty.
 */
using Xunit;

public class ItemsTests
{
    [Fact]
    public async Task CategoryShortcutShowsOnlyAdsOfItsCategory()
    {
        var member = await Site.Member();
        string pet = Site.Unique("Pet"), dress = Site.Unique("Dress");
        await member.PostAd(pet, "Oslo", "animals", new byte[] { 1 });
        await member.PostAd(dress, "Oslo", "fashion", new byte[] { 1 });
        // Under the default route, animals arrives in the action slot.
        string page = await Site.Browser().GetStringAsync("/Items/animals");
        Assert.Contains(pet, page);
        Assert.DoesNotContain(dress, page);
    }

    [Fact]
    public async Task SearchByTextAndCityShowsOnlyMatchesOfBoth()
    {
        var member = await Site.Member();
        string word = Site.Unique("word"), city = Site.Unique("city");
        // There are three ads: one matches both word and city, one only the word, and one only the
        // city.
        await member.PostAd("Match" + word, city, "books", new byte[] { 1 });
        await member.PostAd("Othercity" + word, Site.Unique("city"), "books", new byte[] { 1 });
        await member.PostAd("Otherword", city, "books", new byte[] { 1 });

        var browser = Site.Browser();
        string page = await (await browser.Form("/Items/searchResult", "searchbar", word, "cityBtn", city)).Content.ReadAsStringAsync();
        Assert.Contains("Match" + word, page);
        Assert.DoesNotContain("Othercity" + word, page);
        Assert.DoesNotContain("Otherword", page);

        // An empty searchbar drops the text filter, so every ad in the city appears and ads from
        // other cities stay out.
        page = await (await browser.Form("/Items/searchResult", "searchbar", "", "cityBtn", city)).Content.ReadAsStringAsync();
        Assert.Contains("Match" + word, page);
        Assert.Contains("Otherword", page);
        Assert.DoesNotContain("Othercity" + word, page);
    }
}
