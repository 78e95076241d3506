/*
 * Translates the mod's English chat announcements into Chinese in three passes. First it swaps
 * each [ItemRoulette:...] token for a numbered placeholder, then it applies every fragment
 * replacement in array order, and finally it restores the tokens. Text that is null, empty or
 * lacks the token prefix is returned unchanged. The local tag list links the first and last
 * passes, since each placeholder carries its token's index in that list.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ItemRouletteChinese
{
    internal static class ChatTextPatcher
    {
        private static readonly Regex TagRegex = new Regex(@"\[ItemRoulette:[^\]]*\]", RegexOptions.Compiled);

        /// <summary>
        /// Each pair replaces every occurrence across the whole text in turn, so order matters.
        /// Specific chest names precede the generic "opened ", and "Uncommon" precedes "Common" so
        /// that "Uncommon" does not become "Un普通".
        /// </summary>
        private static readonly (string, string)[] Fragments =
        {
            ("opened Quality Equipment Barrel!", "打开了品质装备桶！"),
            ("opened Equipment Chest!", "打开了装备桶！"),
            ("opened Legendary Chest!", "打开了传奇宝箱！"),
            ("opened chest!", "打开了宝箱！"),
            ("opened Large Quality Chest!", "打开了大型品质箱子！"),
            ("opened Quality Chest!", "打开了品质箱子！"),
            ("opened ", "打开了 "),
            ("activated ", "激活了 "),
            (" Sale Star (x", " 销售之星（x"),
            (") triggered on boss reward!", "）在首领奖励时触发！"),
            (" Sale Star!", " 销售之星！"),
            (" Sale Star: x", " 销售之星：x"),
            ("All players awarded ", "所有玩家获得 "),
            ("Awarded ", "获得 "),
            ("guaranteed Quality equipment spins!", "次带品质保证的装备旋转！"),
            ("guaranteed Quality equipment spins.", "次带品质保证的装备旋转。"),
            ("free equipment spins!", "次免费装备旋转！"),
            ("free equipment spins.", "次免费装备旋转。"),
            ("equipment spin(s) with quality ", "次品质为 "),
            ("free LEGENDARY (Red) spins!", "次传说（红色）旋转！"),
            ("free LEGENDARY spins.", "次传说旋转。"),
            ("Legendary spin(s) with quality ", "次品质为 "),
            ("free roulette spins!", "次免费轮盘旋转！"),
            ("free roulette spins.", "次免费轮盘旋转。"),
            ("guaranteed Quality spins!", "次带品质保证的旋转！"),
            ("guaranteed Quality spins.", "次带品质保证的旋转。"),
            ("spin(s) with quality ", "次品质为 "),
            ("Boss Reward spin(s) (min. quality: ", "次首领奖励旋转（最低品质："),
            ("Uncommon", "罕见"),
            ("Legendary", "传说"),
            ("Epic", "史诗"),
            ("Rare", "稀有"),
            ("Common", "普通"),
        };

        internal static string Translate(string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf("[ItemRoulette:", System.StringComparison.Ordinal) < 0)
            {
                return text; // fast path: no mod chat token
            }

            // Pull the [ItemRoulette:*/name] tokens out so substring matching can't
            // cut through a color code or a player-name argument.
            var tags = new List<string>();
            string working = TagRegex.Replace(text, match =>
            {
                tags.Add(match.Value);
                return "\u0001" + (tags.Count - 1) + "\u0002";
            });

            for (int i = 0; i < Fragments.Length; i++)
            {
                working = working.Replace(Fragments[i].Item1, Fragments[i].Item2);
            }

            for (int i = 0; i < tags.Count; i++)
            {
                working = working.Replace("\u0001" + i + "\u0002", tags[i]);
            }

            return working;
        }
    }
}
