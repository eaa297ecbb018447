/*
 * Exercises the game's I2 Localization components on bare GameObjects: language buttons and a
 * dropdown, a per-text parameter manager, global parameter providers, culture switching,
 * LocalizedString and ScriptLocalization. Localized builds a TextMeshProUGUI with a Localize
 * component set to a term, and GlobalName supplies NAME as Zed. Dispose, which xUnit runs after
 * each test, resets the global language to English.
 */
using System;
using System.Globalization;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The game's I2 components and helpers; each test switches the language back to English.</summary>
public class LocalizationTests : IDisposable
{
    public void Dispose()
    {
        LocalizationManager.CurrentLanguage = "English";
    }

    static TextMeshProUGUI Localized(string name, string term)
    {
        GameObject go = new GameObject(name, typeof(TextMeshProUGUI), typeof(Localize));
        go.GetComponent<Localize>().Term = term;
        return go.GetComponent<TextMeshProUGUI>();
    }

    class GlobalName : RegisterGlobalParameters
    {
        public override string GetParameterValue(string ParamName)
        {
            return ParamName == "NAME" ? "Zed" : null;
        }
    }

    [Fact]
    public void SetLanguageSwitchesToAKnownLanguageOnly()
    {
        TextMeshProUGUI text = Localized("SetLanguageText", "Back");
        SetLanguage button = new GameObject("SetLanguage").AddComponent<SetLanguage>();
        button._Language = "French";
        button.ApplyLanguage();
        Assert.Equal("French", LocalizationManager.CurrentLanguage);
        // The Localize text updates as soon as the language changes, with no frame passing.
        Assert.Equal("Retour", text.text);
        // An unknown language name is ignored, so French stays current.
        button._Language = "Klingon";
        button.ApplyLanguage();
        Assert.Equal("French", LocalizationManager.CurrentLanguage);
        Object.DestroyImmediate(text.gameObject);
        Object.DestroyImmediate(button.gameObject);
    }

    [Fact]
    public void SetLanguageDropdownListsTheLanguagesAndSwitches()
    {
        GameObject go = new GameObject("LanguageDropdown");
        // The object is inactive while its components are added, so the Dropdown already exists
        // when SetLanguageDropdown first runs on activation.
        go.SetActive(false);
        Dropdown dropdown = go.AddComponent<Dropdown>();
        go.AddComponent<SetLanguageDropdown>();
        go.SetActive(true);
        Assert.Equal("English French Italian German Spanish Portuguese Dutch",
            string.Join(" ", dropdown.options.ConvertAll(o => o.text)));
        Assert.Equal(0, dropdown.value);
        // Setting value fires the change, and German is at index 3 of the list.
        dropdown.value = 3;
        Assert.Equal("German", LocalizationManager.CurrentLanguage);
        go.SetActive(false);
        // Re-enabling must keep the chosen index and must not add the seven options a second time.
        go.SetActive(true);
        Assert.Equal(3, dropdown.value);
        Assert.Equal(7, dropdown.options.Count);
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void LocalizationParamsManagerFillsTheParametersOfItsText()
    {
        TextMeshProUGUI text = Localized("ParamsText", "Hello {[NAME]}");
        LocalizationParamsManager manager = text.gameObject.AddComponent<LocalizationParamsManager>();
        // Before any parameter is set, the text shows the term with its placeholder untouched.
        Assert.Equal("Hello {[NAME]}", text.text);
        manager.SetParameterValue("NAME", "Ann");
        Assert.Equal("Hello Ann", text.text);
        manager.SetParameterValue("NAME", "Bob");
        Assert.Equal("Hello Bob", text.text);
        // Setting NAME twice overwrites one entry rather than adding a second.
        Assert.Single(manager._Params);
        Assert.Null(manager.GetParameterValue("LEVEL"));
        Object.DestroyImmediate(text.gameObject);
    }

    [Fact]
    public void RegisterGlobalParametersFillsEveryTextWhileEnabled()
    {
        TextMeshProUGUI text = Localized("GlobalText", "Hi {[NAME]}");
        Assert.Equal("Hi {[NAME]}", text.text);
        GameObject go = new GameObject("GlobalParams", typeof(GlobalName));
        // Adding the component registers it at once, and both the Localize text and a
        // LocalizedString fill NAME from it.
        Assert.Equal("Hi Zed", text.text);
        Assert.Equal("Hi Zed", (string)(LocalizedString)"Hi {[NAME]}");
        go.SetActive(false);
        go.SetActive(true);
        // A disable and enable cycle leaves exactly one registration, and destroying the object
        // removes it.
        Assert.Single(LocalizationManager.ParamManagers.FindAll(m => m is GlobalName));
        Object.DestroyImmediate(go);
        Assert.Empty(LocalizationManager.ParamManagers.FindAll(m => m is GlobalName));
        Object.DestroyImmediate(text.gameObject);
    }

    [Fact]
    public void AutoChangeCultureInfoMakesASwitchChangeTheCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture, uiCulture = CultureInfo.CurrentUICulture;
        GameObject go = new GameObject("AutoCulture", typeof(AutoChangeCultureInfo));
        try
        {
            LocalizationManager.CurrentLanguage = "Italian";
            // A switch in the same frame the component was created leaves the culture as it was;
            // only after a frame has run does a switch to German set both cultures to de.
            Assert.Equal(culture, CultureInfo.CurrentCulture);
            ComponentTests.Frames(1);
            LocalizationManager.CurrentLanguage = "German";
            Assert.Equal("de", CultureInfo.CurrentCulture.Name);
            Assert.Equal("de", CultureInfo.CurrentUICulture.Name);
        }
        finally
        {
            // The culture setting is process-wide, so the finally block turns it off and restores
            // both cultures even if an assertion fails.
            LocalizationManager.EnableChangingCultureInfo(false);
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
            Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void LocalizedStringTranslatesItsTerm()
    {
        // The implicit conversion stores the term Back, and each cast or ToString translates it in
        // whatever language is current at that moment.
        LocalizedString back = "Back";
        Assert.Equal("Back", (string)back);
        LocalizationManager.CurrentLanguage = "Spanish";
        Assert.Equal("Atrás", (string)back);
        Assert.Equal("Atrás", back.ToString());
    }

    [Fact]
    public void ScriptLocalizationTranslatesInTheCurrentLanguage()
    {
        Assert.Equal("Level", ScriptLocalization.Level);
        LocalizationManager.CurrentLanguage = "Italian";
        Assert.Equal("Livello", ScriptLocalization.Level);
        Assert.Equal("Indietro", ScriptLocalization.Back);
        // Get with the extra arguments returns the same Italian text as the property.
        Assert.Equal("Indietro", ScriptLocalization.Get("Back", true, 10, true));
    }
}
