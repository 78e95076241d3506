using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ItemRouletteChinese
{
    /// <summary>
    /// Fallback translation layer for dynamic ItemRoulette notifications and category labels.
    /// Keeps captured item names and markup intact while supplying Chinese text.
    /// </summary>
    internal static class RussianFallback
    {
        /// <summary>
        /// Template placeholders use group numbers, so {1} is the first capture group; {0}, the
        /// whole match, is available but unused.
        /// </summary>
        private readonly struct Rule
        {
            internal readonly Regex Pattern;
            internal readonly string Template;

            internal Rule(string pattern, string template)
            {
                // Compiled once in the static array and reused for every call.
                Pattern = new Regex(pattern, RegexOptions.CultureInvariant);
                Template = template;
            }
        }

        /// <summary>
        /// Checked before Rules; only whole-string matches hit.
        /// </summary>
        private static readonly Dictionary<string, string> Exact =
            new Dictionary<string, string>(System.StringComparer.Ordinal)
            {
                { "Получен элементальный аспект!", "获得了元素精华！" },
                { "Элементальный Аспект", "元素精华" },
                { "Призваны союзные дроны поддержки!", "召唤了友方支援无人机！" },
                { "Враждебный дрон", "敌对无人机" },
                { "Большой Сундук Качества", "大型品质箱子" },
                { "Сундук Качества", "品质箱子" },
                { "бесплатная крутка", "次免费旋转" },
                { "бесплатные крутки", "次免费旋转" },
                { "Скопирован предмет того же тира у напарника!", "从队友处复制了同品质物品！" },
                { "Получен случайный Лунный / Войд предмет!", "获得了一件随机的月球／虚空物品！" },
                { "Нет предметов подходящего тира для пожертвования!", "没有可供献祭的同品质物品！" },
                { "Получен предмет-проклятие!", "获得了诅咒物品！" },
            };

        /// <summary>
        /// Order matters: rules run first to last on the running result, and the loop stops once no
        /// Cyrillic remains. Longer phrases such as "Большой Сундук Качества" must precede their
        /// substrings, or the shorter rule would leave "Большой" untranslated.
        /// </summary>
        private static readonly Rule[] Rules =
        {
            new Rule("^Получена вторая копия: <b>(.+)</b>!$", "获得了第二份复制：<b>{1}</b>！"),
            new Rule("^Получено \\+10 временных копий: <b>(.+)</b> \\(на 60 сек\\)!$", "获得 +10 份临时复制：<b>{1}</b>（持续 60 秒）！"),
            new Rule("^Получено \\+5 спектральных копий: <b>(.+)</b> \\(до конца этапа\\)!$", "获得 +5 份光谱复制：<b>{1}</b>（持续到关卡结束）！"),
            new Rule("^Возврат \\$(\\d+) \\(x(\\d+) за (.+)\\)!$", "返还 ${1}（{3} ×{2}）！"),
            new Rule("^Баланс золота удвоен \\(\\+\\$(\\d+)\\)!$", "金币余额翻倍（+${1}）！"),
            new Rule("^Скопирован предмет: <b>(.+)</b>!$", "复制了物品：<b>{1}</b>！"),
            new Rule("^Потеряно \\$(\\d+) \\(30% баланса\\)!$", "损失了 ${1}（余额的 30%）！"),
            new Rule("^Получен предмет: <b>(.+)</b>!$", "获得物品：<b>{1}</b>！"),
            new Rule("^Потерян предмет: <color=#FF6666><b>(.+)</b></color>!$", "失去了物品：<color=#FF6666><b>{1}</b></color>！"),
            new Rule("^Получено проклятие: <color=#FF4444><b>(.+)</b></color>!$", "受到了诅咒：<color=#FF4444><b>{1}</b></color>！"),
            new Rule("^Спутник (.+)$", "{1}的伴侣"),
            new Rule("^Дрон (.+)$", "{1}的无人机"),
            new Rule("Большой Сундук Качества", "大型品质箱子"),
            new Rule("Сундук Качества", "品质箱子"),
            new Rule("открыл Лунную Капсулу! Всем игрокам начислена 1 бесплатная крутка Лунных предметов!", "打开了月球舱！所有玩家获得 1 次免费月球物品旋转！"),
            new Rule("открыл Лунную Капсулу! Начислена 1 бесплатная крутка Лунных предметов\\.", "打开了月球舱！获得 1 次免费月球物品旋转。"),
            new Rule("открыл Лунный Мешок Падальщика! Всем игрокам начислено по 10 Лунных монет!", "打开了月球清道夫袋子！所有玩家获得 10 枚月球币！"),
            new Rule("открыл Мешок Мусорщика! Всем игрокам начислено по (\\d+) бесплатных круток \\((\\d+) на команду с округлением\\)!", "打开了拾荒者袋子！所有玩家获得 {1} 次免费旋转（队伍共 {2} 次，已取整）！"),
            new Rule("Активирован Лунный Пилон / Элитная сфера! Всем игрокам начислена 1 бесплатная ЭЛИТНАЯ крутка \\(Красный / Бездна / Босс\\)!", "月球尖塔／精英球已激活！所有玩家获得 1 次精英免费旋转（红色／虚空／首领）！"),
            new Rule("открыл Колыбель Бездны! Предоставлен выбор бесплатной крутки Бездны\\.", "打开了虚空摇篮！获得一次免费虚空旋转选择。"),
            new Rule("открыл Потенциал Бездны! Начислена 1 бесплатная крутка \\(80% зеленый / 15% красный / 5% босс\\)!", "打开了虚空潜能！获得 1 次免费旋转（80% 绿色 / 15% 红色 / 5% 首领）！"),
            new Rule("открыл Золотой Сундук! Всем игрокам начислена 1 бесплатная крутка ЛЕГЕНДАРНЫХ \\(красных\\) предметов!", "打开了黄金宝箱！所有玩家获得 1 次传说（红色）物品免费旋转！"),
            new Rule("открыл Золотой Сундук и получил 1 бесплатную крутку ЛЕГЕНДАРНЫХ предметов!", "打开了黄金宝箱，获得 1 次传说物品免费旋转！"),
            new Rule("открыл сундук! Всем игрокам начислена 1 бесплатная крутка рулетки!", "打开了箱子！所有玩家获得 1 次免费轮盘旋转！"),
            new Rule("открыл сундук и получил 1 бесплатную крутку рулетки!", "打开了箱子，获得 1 次免费轮盘旋转！"),
            new Rule("открыл ([^!]+)! Всем игрокам начислено по (\\d+) (.+?) с гарантированным качеством!", "打开了{1}！所有玩家获得 {2} 次带品质保证的免费旋转！"),
            new Rule("открыл ([^!]+) и получил (\\d+) (.+?) с гарантированным качеством!", "打开了{1}，获得 {2} 次带品质保证的免费旋转！"),
            new Rule("Открыт Лунный Мешок Падальщика! Всем игрокам начислено по 10 Лунных монет!", "月球清道夫袋子已打开！所有玩家获得 10 枚月球币！"),
            new Rule("Открыт Мешок Мусорщика! Всем игрокам начислено по (\\d+) бесплатных круток \\((\\d+) на команду с округлением\\)!", "拾荒者袋子已打开！所有玩家获得 {1} 次免费旋转（队伍共 {2} 次，已取整）！"),
        };

        internal static bool ContainsRussian(string text)
        {
            if (text == null)
            {
                return false;
            }
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // Basic Cyrillic block U+0400–U+04FF only; supplement ranges are not detected.
                if (c >= '\u0400' && c <= '\u04FF')
                {
                    return true;
                }
            }
            return false;
        }

        internal static string Translate(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (Exact.TryGetValue(text, out string exact))
            {
                return exact;
            }

            string current = text;
            for (int i = 0; i < Rules.Length; i++)
            {
                Rule rule = Rules[i];
                // Replace rewrites every match in the string, not only the first.
                current = rule.Pattern.Replace(current, match => Expand(rule.Template, match));
                // Text that still has Cyrillic after all rules comes back partly translated.
                if (!ContainsRussian(current))
                {
                    break;
                }
            }
            return current;
        }

        /// <summary>
        /// A template with a brace or group index the match cannot fill throws FormatException; the
        /// matched text is then left unchanged.
        /// </summary>
        private static string Expand(string template, Match match)
        {
            try
            {
                var values = new object[match.Groups.Count];
                for (int i = 0; i < match.Groups.Count; i++)
                {
                    values[i] = match.Groups[i].Value;
                }
                return string.Format(template, values);
            }
            catch
            {
                return match.Value;
            }
        }
    }
}
