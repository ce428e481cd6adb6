/*
 * Checks the localisation table against the source: no key repeats, and every literal key passed
 * to GetText, ShowSmallHintDialog or ShowLoadingDialog under src has a row with English text. Also
 * checks the English level share text.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LanguageTableTests : EngineTest
{
    [Fact]
    public void EveryKeyTheCodeAsksForHasOneRowWithEnglishText()
    {
        // Only a quoted literal right after the call name and "(" or "," is collected. Keys built
        // at run time are not.
        var keys = Directory.GetFiles(Path.Combine(root, "src"), "*.cs", SearchOption.AllDirectories)
            .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"(GetText|ShowSmallHintDialog|ShowLoadingDialog)\s*[(,]\s*""([^""]+)""").Select(m => m.Groups[2].Value))
            .Distinct();
        var rows = ConfigDataManager.GetConfig<LangLocalConfig>();
        Assert.Equal(rows.Count, rows.Select(r => r.key).Distinct().Count());
        Assert.Empty(keys.Where(k => string.IsNullOrEmpty(rows.Find(r => r.key == k)?.English)));
    }

    [Fact]
    public void LevelShareTextGivesMinutesThenSeconds()
    {
        UILangLocalManager.Initialize(SystemLanguage.English);
        Assert.Equal("I passed level 1 in 2 min 3 s! Can you beat me?", UILangLocalManager.GetText("shareTextLevel", 2, 3, 1));
    }
}
