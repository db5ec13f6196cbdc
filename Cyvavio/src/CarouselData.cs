/*
 * Loads a JSON array from an asset path supplied by ApplicationServices and turns it into a
 * carousel config and a list of cell entries. The constructor reads the file and hands the parsed
 * object to ParseJson, which fills CurrentConfig and appends to CarouselDataList; ToString then
 * summarizes both for DAS.Debug. When the path comes back null or empty nothing is parsed, so the
 * list stays empty and the config keeps its default values.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

public class CarouselData {

  public static CarouselData CurrentData;

  /// <summary>
  /// One carousel entry read from a rules element; after parsing, locales is always a fresh list
  /// holding the entry's locale strings in file order.
  /// </summary>
  public struct CarouselCellData {

    public string ruleId;
    public string titleKey;
    public string descriptionKey;
    public string cellType;
    public string iconImage;
    public string link;
    public List<string> locales;
    public float probability;
    /// <summary>
    /// Skus the cell is shown for; null when the entry names none (shown for every sku).
    /// </summary>
    public List<string> skus;
    /// <summary>
    /// Item the cell's button unlocks; 0 when the entry names none (the cell opens its link).
    /// </summary>
    public uint itemId;

    public bool HasItemUnlock { get { return itemId != 0; } }

    public override string ToString() {
      return string.Format("CellData: , CellId:{0}, TitleText:{1}, DescriptionText:{2}, CellType:{3}, ImageName:{4}, Link:{5}, Locale:{6}," +
        " Probability:{7}", ruleId, titleKey, descriptionKey, cellType, iconImage, link, locales, probability);
    }
  }

  public struct CarouselConfig {

    public bool ShowCdpRules;
    public bool ShowLocalRules;
    public float ScrollInterval;

    public override string ToString() {
      return string.Format("Carousel Config: \nShowCdpRules:{0} \nShowLocalRules:{1} \nScrollInterval:{2}",
        ShowCdpRules, ShowLocalRules, ScrollInterval);
    }
  }

  /// <summary>
  /// Overwritten field by field by each config element, so with several config elements the last
  /// one wins; with none, both flags stay false and ScrollInterval stays 0.
  /// </summary>
  public CarouselConfig CurrentConfig;

  public List <CarouselCellData> CarouselDataList = new List<CarouselCellData>();

  public CarouselData() {
    var jsonURL = Cyvavio.ApplicationServices.GetPathForRAMSAsset("od-homepagepromo", "homepromo/carouselconfig.json");
    if (!string.IsNullOrEmpty(jsonURL)) {
      string jsonString = File.ReadAllText(jsonURL);
      JSONObject carouselJson = new JSONObject(jsonString);
      ParseJson(carouselJson);
    }
  }

  /// <summary>
  /// Only a top-level array is read, and any other JSON shape adds nothing. Types are matched with
  /// ordinal, case-sensitive string.Equals, so an element whose type is neither config nor rules,
  /// or differs only in case, is skipped.
  /// </summary>
  void ParseJson(JSONObject carouselJson) {

    if (carouselJson.IsArray) {
      foreach (var item in carouselJson.list) {

        string type = item.GetField("type").str;

        if(string.Equals(type, "config")) {
          CurrentConfig.ShowCdpRules = item.GetField("showCdpRules").b;
          CurrentConfig.ShowLocalRules = item.GetField("showLocalRules").b;
          CurrentConfig.ScrollInterval = item.GetField("scrollInterval").f;
        }

        // Entries are appended in file order, and several rules elements add up into the one list
        // rather than replacing each other.
        if (string.Equals(type, "rules")) {
          List <JSONObject> entries = item.GetField("entries").list;
          foreach (var entry in entries) {
            var itemData = new CarouselCellData();

            itemData.locales = new List<string>();
            itemData.ruleId = entry.GetField("id").str;
            itemData.titleKey = entry.GetField("title").str;
            itemData.descriptionKey = entry.GetField("description").str;
            itemData.cellType = entry.GetField("cellType").str;
            itemData.iconImage = entry.GetField("image").str;
            itemData.link = entry.GetField("link").str;
            itemData.probability = entry.GetField("probability").f;

            List<JSONObject> locales = entry.GetField("locale").list;
            foreach (var loc in locales) {
              itemData.locales.Add(loc.str);
            }

            // Both fields are optional and are read only when present; without itemId the field
            // keeps 0 and HasItemUnlock reports false.
            if (entry.HasField("skus")) {
              itemData.skus = entry.GetField("skus").list.Select(sku => sku.str).ToList();
            }
            if (entry.HasField("itemId")) {
              itemData.itemId = (uint)entry.GetField("itemId").i;
            }

            CarouselDataList.Add(itemData);
          }
        }
      }
    }

    // Runs once per parse, after every element has been handled.
    DAS.Debug("CarouselData.ParseJson", ToString());
  }

  /// <summary>
  /// Puts each cell's summary, then the config summary, inside one bracketed string.
  /// </summary>
  public override string ToString() {
    var stringBuilder = new StringBuilder();
    stringBuilder.Append("Carousel Data Output: [ ");

    foreach (var data in CarouselDataList) {
      stringBuilder.Append(data.ToString() + " ");
    }

    stringBuilder.Append(CurrentConfig.ToString());
    stringBuilder.Append("]");

    return stringBuilder.ToString();
  }
}
