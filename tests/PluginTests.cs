/*
 * Checks the tokens that the started plug-in writes into the current Language, and what later
 * SetStringByToken and GetString calls on that Language give. Relies on the fixture having already
 * run Awake and Start.
 */
using RoR2;
using Xunit;

namespace ItemRouletteChinese.Tests
{
    [Collection("Plugin")]
    public class PluginTests
    {
        [Fact]
        public void StartWritesTheTokenTableIntoTheCurrentLanguage()
        {
            Assert.Equal("普通", Language.GetString("ITEMROULETTE_TIER_COMMON"));
        }

        [Fact]
        public void SetStringByTokenKeepsTheChineseOfTableTokensOnly()
        {
            // Only this token is in the table. The next two show that neither a missing prefix nor
            // the prefix alone keeps the Chinese.
            Language.currentLanguage.SetStringByToken("ITEMROULETTE_TIER_UNCOMMON", "Uncommon");
            Language.currentLanguage.SetStringByToken("TIER_UNCOMMON", "Uncommon");
            Language.currentLanguage.SetStringByToken("ITEMROULETTE_NOT_IN_TABLE", "Uncommon");

            Assert.Equal("罕见", Language.GetString("ITEMROULETTE_TIER_UNCOMMON"));
            Assert.Equal("Uncommon", Language.GetString("TIER_UNCOMMON"));
            Assert.Equal("Uncommon", Language.GetString("ITEMROULETTE_NOT_IN_TABLE"));
        }

        [Fact]
        public void GetStringTranslatesRussianTextAlsoFromTheCache()
        {
            Language.currentLanguage.SetStringByToken("TEST_CURSE", "Получен предмет-проклятие!");

            Assert.Equal("获得了诅咒物品！", Language.GetString("TEST_CURSE"));
            // The lookup is repeated to check that a second call gives the same Chinese.
            Assert.Equal("获得了诅咒物品！", Language.GetString("TEST_CURSE"));
        }
    }
}
