using ItemRoulette.Core;
using ItemRoulette.UI;
using RiskOfOptions.Options;
using RoR2;
using UnityEngine;
using Xunit;
using static ItemRouletteChinese.Tests.PluginFixture;

namespace ItemRouletteChinese.Tests
{
    /// <summary>
    /// Joining the Plugin collection shares one PluginFixture and runs these tests one at a time,
    /// which matters because they switch the static current language and redirect Console.Out.
    /// </summary>
    [Collection("Plugin")]
    public class ModPatchTests
    {
        private static readonly Rect Area = new Rect(0, 0, 100, 20);

        [Fact]
        public void GetAndFormatShowChinese()
        {
            Assert.Equal("无下注", Localization.Get("k", "No Bet"));
            // The arguments fill the Chinese template: 7 and "RED" go into {0} and {1}, and the
            // brackets around x36 come out full-width.
            Assert.Equal("数字 7 [RED]（x36）", Localization.Format("k", "Number {0} [{1}] (x36)", 7, "RED"));
            // The color tags, the [ItemRoulette:Common] marker and the name Bob stay as they are,
            // and only the message after them is translated.
            Assert.Equal("<color=#FFFFFF>[ItemRoulette:Common] Bob 打开了宝箱！</color>",
                Localization.Get("k", "<color=#FFFFFF>[ItemRoulette:Common] Bob opened chest!</color>"));
            // Russian text passed as the English fallback also comes out in Chinese, with the
            // amount, item name and multiplier kept.
            Assert.Equal("返还 $50（Foo ×2）！", Localization.Get("k", "Возврат $50 (x2 за Foo)!"));
            // Text with no translation is returned as given.
            Assert.Equal("Hello there", Localization.Get("k", "Hello there"));
        }

        [Fact]
        public void IsRussianStaysFalseWhileChineseIsActive()
        {
            Assert.False(Localization.IsRussian);
            Language.SetCurrentLanguage("ru");
            try
            {
                Assert.False(Localization.IsRussian);
            }
            finally
            {
                // The current language is static and shared by the collection, so zh-CN is
                // restored even on failure. SetCurrentLanguage reuses the existing zh-CN object,
                // so the strings stored at start are kept.
                Language.SetCurrentLanguage("zh-CN");
            }
        }

        [Fact]
        public void RussianResultsAndMessagesComeOutInChinese()
        {
            // Both arguments are Russian, so the result must be translated whichever branch Get
            // takes.
            Assert.Equal("返还 $50（Foo ×2）！",
                Localization.Get("k", "Возврат $50 (x2 за Foo)!", "Возврат $50 (x2 за Foo)!"));
            // The chat prefix and color tag are kept, and only the Russian message is translated.
            Assert.Equal("[chat] <color=#FFFFFF>Bob 打开了箱子，获得 1 次免费轮盘旋转！</color>",
                Written(() => ServerEvents.Broadcast("#FFFFFF", "Bob открыл сундук и получил 1 бесплатную крутку рулетки!")));
            Assert.Equal("[chat] Bob: 打开了箱子，获得 1 次免费轮盘旋转！",
                Written(() => ServerEvents.BroadcastPlain("Bob", "открыл сундук и получил 1 бесплатную крутку рулетки!")));
            // Both notification channels are checked, each with its own prefix.
            Assert.Equal("[notification] 获得了诅咒物品！",
                Written(() => NotificationManager.AddNotification("Получен предмет-проклятие!")));
            Assert.Equal("[notification to all] 获得了元素精华！",
                Written(() => NotificationManager.BroadcastNotification("Получен элементальный аспект!")));
        }

        [Fact]
        public void CasinoLabelsAreDrawnInChineseOnExactMatchOnly()
        {
            var ui = new CasinoRouletteUI();
            // The spaced label "1 - 18 (x2)" is drawn as "1-18 小 (x2)".
            Assert.Equal("1-18 小 (x2)", Written(() => ui.DrawBetButton(Area, "1 - 18 (x2)")));
            // A direct GUI.Button call is translated too, not only calls made through the casino
            // window.
            Assert.Equal("全押", Written(() => GUI.Button(Area, "All-In")));
            Assert.Equal("[ 旋转 ]", Written(() => ui.DrawUnifiedButton(Area, "[ SPIN ]")));
            // Matching is case-sensitive: "MAX" is translated, while "Max" is drawn unchanged.
            Assert.Equal("最大", Written(() => ui.DrawChipSelectorButton(Area, "MAX")));
            Assert.Equal("Max", Written(() => ui.DrawChipSelectorButton(Area, "Max")));
        }

        [Fact]
        public void OptionsMenuShowsConfigDictionaryChinese()
        {
            // One option has English text and a config-key name. The other has an unknown name and
            // a Russian description.
            var english = new BaseOption("06. Casino Roulette", "EnableCasinoRoulette",
                "Language for mod UI, notifications, and events (Auto / English / Russian). Auto detects client language (Russian for 'ru', English for others).");
            var russian = new BaseOption("01. Controls", "NoSuchOption", "Длительность анимации прокрутки рулетки в секундах.");

            Assert.Equal("启用赌场轮盘", english.GetLocalizedName());
            Assert.StartsWith("模组界面、通知与事件使用的语言", english.GetLocalizedDescription());
            Assert.Equal("06. 赌场轮盘", english.Category);
            Assert.Equal("轮盘旋转动画的持续时间（秒）。", russian.GetLocalizedDescription());
            // A name with no entry keeps its text.
            Assert.Equal("NoSuchOption", russian.GetLocalizedName());
        }
    }
}
