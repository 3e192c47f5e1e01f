/*
 * Kinds of member property that IPelvazoMemberProperty.PropertyType reports. Every name has an
 * explicit number with gaps between groups, so the numbers carry meaning and existing ones must
 * stay as they are. Regular is 0 and is therefore the default value.
 */
namespace Pelvazo.Query.CubeModel
{
    public enum PropertyType
    {
        Regular = 0,
        Id = 1,
        RelationToParent = 2,
        RollupOperator = 3,
        OrgTitle = 17,
        Caption = 33,
        CaptionShort = 34,
        CaptionDescription = 35,
        CaptionAbbreviation = 36,
        WebUrl = 49,
        WebHtml = 50,
        WebXmlOrXsl = 51,
        WebMailAlias = 52,
        Address = 65,
        AddressStreet = 66,
        AddressHouse = 67,
        AddressCity = 68,
        AddressStateOrProvince = 69,
        AddressZip = 70,
        AddressQuarter = 71,
        AddressCountry = 72,
        AddressBuilding = 73,
        AddressRoom = 74,
        AddressFloor = 75,
        AddressFax = 76,
        AddressPhone = 77,
        GeoCentroidX = 97,
        GeoCentroidY = 98,
        GeoCentroidZ = 99,
        GeoBoundaryTop = 100,
        GeoBoundaryLeft = 101,
        GeoBoundaryBottom = 102,
        GeoBoundaryRight = 103,
        GeoBoundaryFront = 104,
        GeoBoundaryRear = 105,
        GeoBoundaryPolygon = 106,
        PhysicalSize = 113,
        PhysicalColor = 114,
        PhysicalWeight = 115,
        PhysicalHeight = 116,
        PhysicalWidth = 117,
        PhysicalDepth = 118,
        PhysicalVolume = 119,
        PhysicalDensity = 120,
        PersonFullName = 130,
        PersonFirstName = 131,
        PersonLastName = 132,
        PersonMiddleName = 133,
        PersonDemographic = 134,
        PersonContact = 135,
        QtyRangeLow = 145,
        QtyRangeHigh = 146,
        FormattingColor = 161,
        FormattingOrder = 162,
        FormattingFont = 163,
        FormattingFontEffects = 164,
        FormattingFontSize = 165,
        FormattingSubTotal = 161,
        Date = 177,
        DateStart = 178,
        DateEnded = 179,
        DateCanceled = 180,
        DateModified = 181,
        DateDuration = 182,
        Version = 193,
        City = 273,
        Country = 291,
        County = 292,
        StateOrProvince = 689,

        // Appended: the geographic names 030's MapChartMemberProperties reads (another version's names). Where the
        // kind above is the same thing they stand for it; the rest get values of their own after the last one.
        Longitude = GeoCentroidX,
        /// <summary>
        /// These aliases share their number with an earlier kind, so Latitude and GeoCentroidY are
        /// both 98. Enum.ToString on 98 may print either name, and parsing either name gives the
        /// same value.
        /// </summary>
        Latitude = GeoCentroidY,
        Street = AddressStreet,
        State = StateOrProvince,
        Postal_Code = AddressZip,
        /// <summary>
        /// Names with no earlier equivalent take new numbers right after StateOrProvince's 689:
        /// 690, 691 and 692. A further kind would need 693 or higher to avoid sharing a value.
        /// </summary>
        International_Address = 690,
        Continent = 691,
        Region = 692
    }
}
