/*
 * Pairs a language with a two-letter country code and turns the pair into the string forms used
 * elsewhere: "en-US" from ToString, "en-us" for URLs and "en_US" for locales. Parsing from strings
 * falls back to English or the DEFAULT country with a warning instead of throwing. Equality
 * compares both fields, and the hash comes from ToString, so equal instances hash alike. Fixed
 * country lists decide data-collection display, start-screen privacy display, store availability
 * and whether the pair is one of three supported locales.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Cyvavio {
  public class RegionInfo {
    /// <summary>
    /// These are shared instances with public setters, so assigning to their properties changes the
    /// value for every user of them.
    /// </summary>
    public static readonly RegionInfo EN_US = new RegionInfo(Language.en, CountryISO2.US);
    public static readonly RegionInfo EN_GB = new RegionInfo(Language.en, CountryISO2.GB);
    public static readonly RegionInfo DE_DE = new RegionInfo(Language.de, CountryISO2.DE);

    public RegionInfo()	{
      this.Language = Language.en;
      this.Country = CountryISO2.DEFAULT;
    }

    /// <summary>
    /// Each string is parsed on its own, so a bad language still keeps a good country, and the
    /// reverse.
    /// </summary>
    public RegionInfo(string language, string country)	{
      this.Language = RegionInfo.LanguageFromString(language);
      this.Country = RegionInfo.CountryCodeFromStringISO2(country);
    }

    public RegionInfo(Language language, CountryISO2 country)	{
      this.Language = language;
      this.Country = country;
    }

    public Language Language {	get; set; }
    public CountryISO2 Country { get; set; }

    public string LanguageString {
      get { return LanguageToString(this.Language); }
    }

    public string CountryString {
      get { return CountryCodeToStringISO2(this.Country); }
    }

    public string UrlCode {
      get { return GetUrlString(this.Country, this.Language); }
    }

    public string Locale {
      get {return GetLocaleString(this.Country, this.Language);}
    }

    /// <summary>
    /// Two nulls or the same list are equal, and one null is not. Otherwise compares counts, then
    /// each element in order with Equals.
    /// </summary>
    public static bool ArrayEquals<T>(IList<T> a1, IList<T> a2) {
      if (object.ReferenceEquals(a1, a2))
        return true;

      if ((object.ReferenceEquals(a1, null)) || (object.ReferenceEquals(a2, null)))
        return false;

      if (a1.Count != a2.Count)
        return false;

      for (int i = 0; i < (a1.Count); ++i) {
        if (!a1[i].Equals(a2[i])) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// A null left side is handled here because calling Equals on it would throw. A non-null left
    /// side goes to Equals, which treats a null right side as unequal.
    /// </summary>
    public static bool operator ==(RegionInfo a, RegionInfo b) {
      if (object.ReferenceEquals(a, null))
      {
        return object.ReferenceEquals(b, null);
      }

      return a.Equals(b);
    }

    public static bool operator !=(RegionInfo a, RegionInfo b) {
      return !(a == b);
    }

    /// <summary>
    /// Anything that isn't a RegionInfo becomes null through the as cast and so compares unequal.
    /// </summary>
    public override bool Equals(object obj) {
      return Equals(obj as RegionInfo);
    }

    public bool Equals(RegionInfo p) {
      // If parameter is null, return false.
      if (object.ReferenceEquals(p, null))
        return false;

      // Return true if the fields match:
      return (this.Language == p.Language && this.Country == p.Country);
    }

    /// <summary>
    /// ToString is built only from Language and Country, the same fields Equals compares, so equal
    /// instances give equal hashes.
    /// </summary>
    public override int GetHashCode() {
      return this.ToString().GetHashCode();
    }

    private static List<CountryISO2> _OptOuts = new List<CountryISO2> {
      CountryISO2.AT,
      CountryISO2.CH,
      CountryISO2.DE
    };

    private static List<CountryISO2> _PrivacyPolicyStartScreen = new List<CountryISO2> {
      CountryISO2.AT,
      CountryISO2.CH,
      CountryISO2.DE
    };

    private static List<CountryISO2> _SupportedStoreCountries = new List<CountryISO2> {
      CountryISO2.US
    };

    private static List<RegionInfo> _SupportedLocales = new List<RegionInfo> {
      new RegionInfo(Language.en, CountryISO2.US),
      new RegionInfo(Language.en, CountryISO2.GB),
      new RegionInfo(Language.de, CountryISO2.DE)
    };

    /// <summary>
    /// True only for AT, CH and DE.
    /// </summary>
    public bool ShouldShowDataCollection() {
      return _OptOuts.Contains(this.Country);
    }

    public bool ShouldShowPrivacyAtStartScreen() {
      return _PrivacyPolicyStartScreen.Contains(this.Country);
    }

    public bool IsStoreAvailableInCountry() {
      return _SupportedStoreCountries.Contains(this.Country);
    }

    /// <summary>
    /// Uses value equality, so a region built from the strings "EN" and "us" still matches the
    /// en-US entry.
    /// </summary>
    public bool IsSupportedLocale() {
      for (int i = 0; i < _SupportedLocales.Count; ++i) {
        if (_SupportedLocales[i].Equals(this)) {
          return true;
        }
      }
      return false;
    }

    public override string ToString() {
      return (LanguageToString(this.Language)).ToLower() + "-" +
             (CountryCodeToStringISO2(this.Country)).ToUpper();
    }

    public static string CountryCodeToStringISO2(CountryISO2 code) {
      return code.ToString();
    }

    /// <summary>
    /// Upper-cases before parsing, so "gb" finds GB. A null or unknown code throws inside the try
    /// and returns DEFAULT.
    /// </summary>
    public static CountryISO2 CountryCodeFromStringISO2(string iso2) {
      try {
        return (CountryISO2)Enum.Parse(typeof(CountryISO2), iso2.ToUpper());
      } catch {
        Debug.LogWarning("Reverting to Default region.");
        return CountryISO2.DEFAULT;
      }
    }

    /// <summary>
    /// assamese and icelandic are mapped by hand to "as" and "is". Every other value uses its enum
    /// name as written.
    /// </summary>
    public static string LanguageToString(Language lan) {
      if (lan.Equals(Language.assamese)) {
        return "as";
      } else if (lan.Equals(Language.icelandic)) {
        return "is";
      } else {
        return lan.ToString();
      }
    }

    /// <summary>
    /// Lower-cases before parsing. When parsing fails, "as" and "is" map back to assamese and
    /// icelandic, and anything else becomes English. ToLower runs outside the try, so a null
    /// argument throws instead of falling back.
    /// </summary>
    public static Language LanguageFromString(string lan) {
      string locLan = lan.ToLower();
      try {
        return (Language)Enum.Parse(typeof(Language), locLan);
      } catch {
        if (locLan.Equals("as")) {
          return Language.assamese;
        } else if (locLan.Equals("is")) {
          return Language.icelandic;
        } else {
          Debug.LogWarning("Reverting to English language.");
          return Language.en;
        }
      }
    }

    /// <summary>
    /// Both parts are lower-case and joined by a hyphen, e.g. German in DE gives "de-de".
    /// </summary>
    public static string GetUrlString(CountryISO2 iso2, Language lan) {
      return LanguageToString(lan).ToLower() + "-" + CountryCodeToStringISO2(iso2).ToLower();
    }

    /// <summary>
    /// The language is lower-case and the country upper-case, joined by an underscore, e.g.
    /// "de_DE".
    /// </summary>
    public static string GetLocaleString(CountryISO2 iso2, Language lan) {
      return LanguageToString(lan).ToLower() + "_" + CountryCodeToStringISO2(iso2).ToUpper();
    }
  }
}
