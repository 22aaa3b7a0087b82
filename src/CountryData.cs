/*
 * Holds a group of Country entries under an optional title row; MaxNumPerLine is a shared default
 * of five.
 */
namespace BeldeVia {
    using BeldeVia.Deploy;
    using System.Collections.Generic;

    public class CountryData
    {
        public static int MaxNumPerLine = 5;
        public bool isTitle = true;
        public string titleText = string.Empty;
        public List<Country> coutryDataList = new List<Country>();
    }
}
