/*
 * Translates Russian messages the dictionaries do not cover; callers first check ContainsRussian
 * and then call Translate. Translate tries a whole-string lookup in Exact, then runs the Rules in
 * order. Each regex replaces every match in the running result via Expand, which fills a
 * template's numbered placeholders from the capture groups. The loop stops as soon as no Cyrillic
 * remains, and text that no rule matched is returned still in Russian.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ItemRouletteChinese
{
    /// <summary>
    /// 兜底翻译表：覆盖 ZhDictionary 里没有固定条目的俄文消息。
    /// 这些消息里有动态部分（角色名、货币数量、难度名），所以按固定模式匹配翻译。
    /// </summary>
    internal static class RussianFallback
    {
        /// <summary>
        /// Whole-string ordinal matches only; the same text embedded in a longer message is left to
        /// the substring rules below.
        /// </summary>
        private static readonly Dictionary<string, string> Exact = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            {"Получен элементальный аспект!","获得了元素精华！"},
            {"Элементальный Аспект","元素精华"},
            {"Призваны союзные дроны поддержки!","召唤了友方支援无人机！"},
            {"Враждебный дрон","敌对无人机"},
            {"Большой Сундук Качества","大型品质箱子"},
            {"Сундук Качества","品质箱子"},
            {"бесплатная крутка","次免费旋转"},
            {"бесплатные крутки","次免费旋转"},
            {"Скопирован предмет того же тира у напарника!","从队友处复制了同品质物品！"},
            {"Получен случайный Лунный / Войд предмет!","获得了一件随机的月球／虚空物品！"},
            {"Нет предметов подходящего тира для пожертвования!","没有可供献祭的同品质物品！"},
            {"Получен предмет-проклятие!","获得了诅咒物品！"},
        };

        private readonly struct Rule
        {
            internal readonly Regex Pattern;
            internal readonly string Template; // 含 {N} 占位符，引用匹配到的捕获组
            internal Rule(string pattern, string template)
            {
                // Built once when the static Rules array is initialised; CultureInvariant keeps
                // matching independent of the current culture.
                Pattern = new Regex(pattern, RegexOptions.CultureInvariant);
                Template = template;
            }
        }

        /// <summary>
        /// Order matters: the anchored rules only match a complete message, while the later
        /// unanchored ones replace fragments anywhere. The longer chest name is listed before the
        /// shorter one, so the shorter pattern cannot translate only its tail and leave a Russian
        /// word behind.
        /// </summary>
        private static readonly Rule[] Rules =
        {
            // 玩家消息
            new Rule(@"^Получена вторая копия: <b>(.+)</b>!$",
                @"获得了第二份复制：<b>{1}</b>！"),
            new Rule(@"^Получено \+10 временных копий: <b>(.+)</b> \(на 60 сек\)!$",
                @"获得 +10 份临时复制：<b>{1}</b>（持续 60 秒）！"),
            new Rule(@"^Получено \+5 спектральных копий: <b>(.+)</b> \(до конца этапа\)!$",
                @"获得 +5 份光谱复制：<b>{1}</b>（持续到关卡结束）！"),
            new Rule(@"^Возврат \$(\d+) \(x(\d+) за (.+)\)!$",
                @"返还 ${1}（{3} ×{2}）！"),
            new Rule(@"^Баланс золота удвоен \(\+\$(\d+)\)!$",
                @"金币余额翻倍（+${1}）！"),
            new Rule(@"^Скопирован предмет: <b>(.+)</b>!$",
                @"复制了物品：<b>{1}</b>！"),
            new Rule(@"^Потеряно \$(\d+) \(30% баланса\)!$",
                @"损失了 ${1}（余额的 30%）！"),
            new Rule(@"^Получен предмет: <b>(.+)</b>!$",
                @"获得物品：<b>{1}</b>！"),
            new Rule(@"^Потерян предмет: <color=#FF6666><b>(.+)</b></color>!$",
                @"失去了物品：<color=#FF6666><b>{1}</b></color>！"),
            new Rule(@"^Получено проклятие: <color=#FF4444><b>(.+)</b></color>!$",
                @"受到了诅咒：<color=#FF4444><b>{1}</b></color>！"),
            new Rule(@"^Спутник (.+)$",
                @"{1}的伴侣"),
            new Rule(@"^Дрон (.+)$",
                @"{1}的无人机"),

            // 聊天播报（按子串匹配，玩家名等前缀保留）
            new Rule(@"Большой Сундук Качества",
                @"大型品质箱子"),
            new Rule(@"Сундук Качества",
                @"品质箱子"),
            new Rule(@"открыл Лунную Капсулу! Всем игрокам начислена 1 бесплатная крутка Лунных предметов!",
                @"打开了月球舱！所有玩家获得 1 次免费月球物品旋转！"),
            new Rule(@"открыл Лунную Капсулу! Начислена 1 бесплатная крутка Лунных предметов\.",
                @"打开了月球舱！获得 1 次免费月球物品旋转。"),
            new Rule(@"открыл Лунный Мешок Падальщика! Всем игрокам начислено по 10 Лунных монет!",
                @"打开了月球清道夫袋子！所有玩家获得 10 枚月球币！"),
            new Rule(@"открыл Мешок Мусорщика! Всем игрокам начислено по (\d+) бесплатных круток \((\d+) на команду с округлением\)!",
                @"打开了拾荒者袋子！所有玩家获得 {1} 次免费旋转（队伍共 {2} 次，已取整）！"),
            new Rule(@"Активирован Лунный Пилон / Элитная сфера! Всем игрокам начислена 1 бесплатная ЭЛИТНАЯ крутка \(Красный / Бездна / Босс\)!",
                @"月球尖塔／精英球已激活！所有玩家获得 1 次精英免费旋转（红色／虚空／首领）！"),
            new Rule(@"открыл Колыбель Бездны! Предоставлен выбор бесплатной крутки Бездны\.",
                @"打开了虚空摇篮！获得一次免费虚空旋转选择。"),
            new Rule(@"открыл Потенциал Бездны! Начислена 1 бесплатная крутка \(80% зеленый / 15% красный / 5% босс\)!",
                @"打开了虚空潜能！获得 1 次免费旋转（80% 绿色 / 15% 红色 / 5% 首领）！"),
            new Rule(@"открыл Золотой Сундук! Всем игрокам начислена 1 бесплатная крутка ЛЕГЕНДАРНЫХ \(красных\) предметов!",
                @"打开了黄金宝箱！所有玩家获得 1 次传说（红色）物品免费旋转！"),
            new Rule(@"открыл Золотой Сундук и получил 1 бесплатную крутку ЛЕГЕНДАРНЫХ предметов!",
                @"打开了黄金宝箱，获得 1 次传说物品免费旋转！"),
            new Rule(@"открыл сундук! Всем игрокам начислена 1 бесплатная крутка рулетки!",
                @"打开了箱子！所有玩家获得 1 次免费轮盘旋转！"),
            new Rule(@"открыл сундук и получил 1 бесплатную крутку рулетки!",
                @"打开了箱子，获得 1 次免费轮盘旋转！"),
            new Rule(@"открыл ([^!]+)! Всем игрокам начислено по (\d+) (.+?) с гарантированным качеством!",
                @"打开了{1}！所有玩家获得 {2} 次带品质保证的免费旋转！"),
            new Rule(@"открыл ([^!]+) и получил (\d+) (.+?) с гарантированным качеством!",
                @"打开了{1}，获得 {2} 次带品质保证的免费旋转！"),
            new Rule(@"Открыт Лунный Мешок Падальщика! Всем игрокам начислено по 10 Лунных монет!",
                @"月球清道夫袋子已打开！所有玩家获得 10 枚月球币！"),
            new Rule(@"Открыт Мешок Мусорщика! Всем игрокам начислено по (\d+) бесплатных круток \((\d+) на команду с округлением\)!",
                @"拾荒者袋子已打开！所有玩家获得 {1} 次免费旋转（队伍共 {2} 次，已取整）！"),
        };

        internal static bool ContainsRussian(string text)
        {
            // Null counts as not Russian, so callers may pass it without checking first.
            if (text == null) return false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // U+0400 to U+04FF is the basic Cyrillic block; a single such character anywhere
                // makes the whole string count as Russian.
                if (c >= '\u0400' && c <= '\u04FF')
                    return true;
            }
            return false;
        }

        internal static string Translate(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;

            // Exact takes priority over the rules, so a message with an entry there is never
            // pattern-translated.
            if (Exact.TryGetValue(text, out var exact))
                return exact;

            string result = text;
            // Each rule runs on the output of the previous one, so a later rule sees text already
            // partly translated by earlier rules.
            for (int i = 0; i < Rules.Length; i++)
            {
                var rule = Rules[i];
                // A MatchEvaluator is used rather than a replacement string, so the dollar signs
                // in templates are output literally instead of being read as Regex substitutions.
                // Example: "Возврат $50 (x2 за Foo)!" gives groups 1=50, 2=2, 3=Foo and becomes
                // "返还 $50（Foo ×2）！".
                result = rule.Pattern.Replace(result, match => Expand(rule.Template, match));
                if (!ContainsRussian(result)) break;   // 早退：已无俄文，后续规则不再扫描
            }
            return result;
        }

        private static string Expand(string template, Match match)
        {
            try
            {
                // Group 0 is the whole match, so template placeholder {1} refers to the first
                // capture group.
                var args = new object[match.Groups.Count];
                for (int i = 0; i < match.Groups.Count; i++)
                    args[i] = match.Groups[i].Value;
                return string.Format(template, args);
            }
            catch
            {
                // If string.Format throws, for example on a placeholder beyond the group count,
                // the matched text is kept unchanged.
                return match.Value;
            }
        }
    }
}
