/*
 * Calls both translators directly. The class joins no collection, so these results must hold
 * whether or not the fixture has started the plug-in.
 */
using Xunit;

namespace ItemRouletteChinese.Tests
{
    public class TranslatorTests
    {
        [Fact]
        public void RussianFallbackTriesExactThenRules()
        {
            // The exact phrase maps straight to Chinese. The next two go by rules that carry over
            // the amount, multiplier, item, name and count.
            Assert.Equal("次免费旋转", RussianFallback.Translate("бесплатная крутка"));
            Assert.Equal("返还 $50（Foo ×2）！", RussianFallback.Translate("Возврат $50 (x2 за Foo)!"));
            Assert.Equal("Bob 打开了箱子，获得 1 次免费轮盘旋转！",
                RussianFallback.Translate("Bob открыл сундук и получил 1 бесплатную крутку рулетки!"));
            // Unmatched Russian is returned unchanged.
            Assert.Equal("Привет всем", RussianFallback.Translate("Привет всем"));
        }

        [Fact]
        public void ChatTextPatcherTranslatesAroundTheTokenOnly()
        {
            // Without the [ItemRoulette:...] marker the text stays English, while the same words
            // after the marker are translated.
            Assert.Equal("Bob opened chest!", ChatTextPatcher.Translate("Bob opened chest!"));
            Assert.Equal("<color=#FFFFFF>[ItemRoulette:Common] Bob 打开了宝箱！</color>",
                ChatTextPatcher.Translate("<color=#FFFFFF>[ItemRoulette:Common] Bob opened chest!</color>"));
        }
    }
}
