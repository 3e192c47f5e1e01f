using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace GarmeFen.Presentation.PivotTables
{
    /// <summary>
    /// Represents a 32-bit RGBA (red, green, blue, alpha) color with 8 bits for each channel.
    /// </summary>
    /// <remarks>
    /// <para>This struct is immutable.</para>
    ///
    /// <para>Methods like <see cref="Equals(RgbaColor)"/> or <see cref="GetHashCode()"/> treat colors with alpha = 0,
    /// but different RGB components, as not equal. This means that <code>RgbaColor.FromRgba(0, 0, 0, 0).Equals(RgbaColor.Transparent)</code>
    /// returns <c>false</c>. This also results in changes to how equality operator <c>==</c>
    /// works, <c>RgbaColor.FromRgba(0, 0, 0, 0) == RgbaColor.Transparent</c> result in <c>false</c>.
    /// Use <see cref="Over(RgbaColor)"/> method to composite a transparent color over <see cref="Transparent"/>,
    /// which always results in <see cref="Transparent"/>.</para>
    /// </remarks>
    public struct RgbaColor : IFormattable, IEquatable<RgbaColor>
    {
        /// <summary>
        /// Represents a transparent color.
        /// </summary>
        public static RgbaColor Transparent { get { return new RgbaColor(0x00000000U); } }

        /// <summary>Gets the system's snow color.</summary>
        public static RgbaColor Snow { get { return new RgbaColor(0xFFFAFAFFU); } }
        /// <summary>Gets the system's ghost white color.</summary>
        public static RgbaColor GhostWhite { get { return new RgbaColor(0xF8F8FFFFU); } }
        /// <summary>Gets the system's white smoke color.</summary>
        public static RgbaColor WhiteSmoke { get { return new RgbaColor(0xF5F5F5FFU); } }
        /// <summary>Gets the system's gainsboro color.</summary>
        public static RgbaColor Gainsboro { get { return new RgbaColor(0xDCDCDCFFU); } }
        /// <summary>Gets the system's floral white color.</summary>
        public static RgbaColor FloralWhite { get { return new RgbaColor(0xFFFAF0FFU); } }
        /// <summary>Gets the system's old lace color.</summary>
        public static RgbaColor OldLace { get { return new RgbaColor(0xFDF5E6FFU); } }
        /// <summary>Gets the system's linen color.</summary>
        public static RgbaColor Linen { get { return new RgbaColor(0xFAF0E6FFU); } }
        /// <summary>Gets the system's antique white color.</summary>
        public static RgbaColor AntiqueWhite { get { return new RgbaColor(0xFAEBD7FFU); } }
        /// <summary>Gets the system's papaya whip color.</summary>
        public static RgbaColor PapayaWhip { get { return new RgbaColor(0xFFEFD5FFU); } }
        /// <summary>Gets the system's blanched almond color.</summary>
        public static RgbaColor BlanchedAlmond { get { return new RgbaColor(0xFFEBCDFFU); } }
        /// <summary>Gets the system's bisque color.</summary>
        public static RgbaColor Bisque { get { return new RgbaColor(0xFFE4C4FFU); } }
        /// <summary>Gets the system's peach puff color.</summary>
        public static RgbaColor PeachPuff { get { return new RgbaColor(0xFFDAB9FFU); } }
        /// <summary>Gets the system's navajo white color.</summary>
        public static RgbaColor NavajoWhite { get { return new RgbaColor(0xFFDEADFFU); } }
        /// <summary>Gets the system's moccasin color.</summary>
        public static RgbaColor Moccasin { get { return new RgbaColor(0xFFE4B5FFU); } }
        /// <summary>Gets the system's cornsilk color.</summary>
        public static RgbaColor Cornsilk { get { return new RgbaColor(0xFFF8DCFFU); } }
        /// <summary>Gets the system's ivory color.</summary>
        public static RgbaColor Ivory { get { return new RgbaColor(0xFFFFF0FFU); } }
        /// <summary>Gets the system's lemon chiffon color.</summary>
        public static RgbaColor LemonChiffon { get { return new RgbaColor(0xFFFACDFFU); } }
        /// <summary>Gets the system's seashell color.</summary>
        public static RgbaColor Seashell { get { return new RgbaColor(0xFFF5EEFFU); } }
        /// <summary>Gets the system's honeydew color.</summary>
        public static RgbaColor Honeydew { get { return new RgbaColor(0xF0FFF0FFU); } }
        /// <summary>Gets the system's mint cream color.</summary>
        public static RgbaColor MintCream { get { return new RgbaColor(0xF5FFFAFFU); } }
        /// <summary>Gets the system's azure color.</summary>
        public static RgbaColor Azure { get { return new RgbaColor(0xF0FFFFFFU); } }
        /// <summary>Gets the system's alice blue color.</summary>
        public static RgbaColor AliceBlue { get { return new RgbaColor(0xF0F8FFFFU); } }
        /// <summary>Gets the system's lavender color.</summary>
        public static RgbaColor Lavender { get { return new RgbaColor(0xE6E6FAFF); } }
        /// <summary>Gets the system's lavender blush color.</summary>
        public static RgbaColor LavenderBlush { get { return new RgbaColor(0xFFF0F5FFU); } }
        /// <summary>Gets the system's misty rose color.</summary>
        public static RgbaColor MistyRose { get { return new RgbaColor(0xFFE4E1FFU); } }
        /// <summary>Gets the system's white color.</summary>
        public static RgbaColor White { get { return new RgbaColor(0xFFFFFFFFU); } }
        /// <summary>Gets the system's black color.</summary>
        public static RgbaColor Black { get { return new RgbaColor(0x000000FFU); } }
        /// <summary>Gets the system's dark slate gray color.</summary>
        public static RgbaColor DarkSlateGray { get { return new RgbaColor(0x2F4F4FFFU); } }
        /// <summary>Gets the system's dark slate grey color.</summary>
        public static RgbaColor DarkSlateGrey { get { return new RgbaColor(0x2F4F4FFFU); } }
        /// <summary>Gets the system's dim gray color.</summary>
        public static RgbaColor DimGray { get { return new RgbaColor(0x696969FFU); } }
        /// <summary>Gets the system's dim grey color.</summary>
        public static RgbaColor DimGrey { get { return new RgbaColor(0x696969FFU); } }
        /// <summary>Gets the system's slate gray color.</summary>
        public static RgbaColor SlateGray { get { return new RgbaColor(0x708090FFU); } }
        /// <summary>Gets the system's slate grey color.</summary>
        public static RgbaColor SlateGrey { get { return new RgbaColor(0x708090FFU); } }
        /// <summary>Gets the system's light slate gray color.</summary>
        public static RgbaColor LightSlateGray { get { return new RgbaColor(0x778899FFU); } }
        /// <summary>Gets the system's ilight slate grey color.</summary>
        public static RgbaColor LightSlateGrey { get { return new RgbaColor(0x778899FFU); } }
        /// <summary>Gets the system's gray color.</summary>
        public static RgbaColor Gray { get { return new RgbaColor(0xBEBEBEFFU); } }
        /// <summary>Gets the system's grey color.</summary>
        public static RgbaColor Grey { get { return new RgbaColor(0xBEBEBEFFU); } }
        /// <summary>Gets the system's Web gray color.</summary>
        public static RgbaColor WebGray { get { return new RgbaColor(0x808080FFU); } }
        /// <summary>Gets the system's Web grey color.</summary>
        public static RgbaColor WebGrey { get { return new RgbaColor(0x808080FFU); } }
        /// <summary>Gets the system's light grey color.</summary>
        public static RgbaColor LightGrey { get { return new RgbaColor(0xD3D3D3FF); } }
        /// <summary>Gets the system's ilight gray color.</summary>
        public static RgbaColor LightGray { get { return new RgbaColor(0xD3D3D3FF); } }
        /// <summary>Gets the system's midnight blue color.</summary>
        public static RgbaColor MidnightBlue { get { return new RgbaColor(0x191970FFU); } }
        /// <summary>Gets the system's navy color.</summary>
        public static RgbaColor Navy { get { return new RgbaColor(0x000080ffU); } }
        /// <summary>Gets the system's navy blue color.</summary>
        public static RgbaColor NavyBlue { get { return new RgbaColor(0x000080ffU); } }
        /// <summary>Gets the system's cornflower blue color.</summary>
        public static RgbaColor CornflowerBlue { get { return new RgbaColor(0x6495EDFFU); } }
        /// <summary>Gets the system's dark slate blue color.</summary>
        public static RgbaColor DarkSlateBlue { get { return new RgbaColor(0x483D8BFFU); } }
        /// <summary>Gets the system's slate blue color.</summary>
        public static RgbaColor SlateBlue { get { return new RgbaColor(0x6A5ACDFFU); } }
        /// <summary>Gets the system's medium slate blue color.</summary>
        public static RgbaColor MediumSlateBlue { get { return new RgbaColor(0x7B68EEFFU); } }
        /// <summary>Gets the system's light slate blue color.</summary>
        public static RgbaColor LightSlateBlue { get { return new RgbaColor(0x8470FFFFU); } }
        /// <summary>Gets the system's medium blue color.</summary>
        public static RgbaColor MediumBlue { get { return new RgbaColor(0x0000CDFFU); } }
        /// <summary>Gets the system's royal blue color.</summary>
        public static RgbaColor RoyalBlue { get { return new RgbaColor(0x4169E1FFU); } }
        /// <summary>Gets the system's blue color.</summary>
        public static RgbaColor Blue { get { return new RgbaColor(0x0000FFFFU); } }
        /// <summary>Gets the system's dodger blue color.</summary>
        public static RgbaColor DodgerBlue { get { return new RgbaColor(0x1E90FFFFU); } }
        /// <summary>Gets the system's deep sky blue color.</summary>
        public static RgbaColor DeepSkyBlue { get { return new RgbaColor(0x00BFFFFFU); } }
        /// <summary>Gets the system's sky blue color.</summary>
        public static RgbaColor SkyBlue { get { return new RgbaColor(0x87CEEBFFU); } }
        /// <summary>Gets the system's light sky blue color.</summary>
        public static RgbaColor LightSkyBlue { get { return new RgbaColor(0x87CEFAFFU); } }
        /// <summary>Gets the system's steel blue color.</summary>
        public static RgbaColor SteelBlue { get { return new RgbaColor(0x4682B4FFU); } }
        /// <summary>Gets the system's light steel blue color.</summary>
        public static RgbaColor LightSteelBlue { get { return new RgbaColor(0xB0C4DEFFU); } }
        /// <summary>Gets the system's light blue color.</summary>
        public static RgbaColor LightBlue { get { return new RgbaColor(0xADD8E6FFU); } }
        /// <summary>Gets the system's powder blue color.</summary>
        public static RgbaColor PowderBlue { get { return new RgbaColor(0xB0E0E6FFU); } }
        /// <summary>Gets the system's pale turquoise color.</summary>
        public static RgbaColor PaleTurquoise { get { return new RgbaColor(0xAFEEEEFFU); } }
        /// <summary>Gets the system's dark turquoise color.</summary>
        public static RgbaColor DarkTurquoise { get { return new RgbaColor(0x00CED1FFU); } }
        /// <summary>Gets the system's medium turquoise color.</summary>
        public static RgbaColor MediumTurquoise { get { return new RgbaColor(0x48D1CCFFU); } }
        /// <summary>Gets the system's turquoise color.</summary>
        public static RgbaColor Turquoise { get { return new RgbaColor(0x40E0D0FFU); } }
        /// <summary>Gets the system's cyan color.</summary>
        public static RgbaColor Cyan { get { return new RgbaColor(0x00FFFFFFU); } }
        /// <summary>Gets the system's aqua color.</summary>
        public static RgbaColor Aqua { get { return new RgbaColor(0x00FFFFFFU); } }
        /// <summary>Gets the system's light cyan color.</summary>
        public static RgbaColor LightCyan { get { return new RgbaColor(0xE0FFFFFFU); } }
        /// <summary>Gets the system's cadet blue color.</summary>
        public static RgbaColor CadetBlue { get { return new RgbaColor(0x5F9EA0FFU); } }
        /// <summary>Gets the system's medium aquamarine color.</summary>
        public static RgbaColor MediumAquamarine { get { return new RgbaColor(0x66CDAAFFU); } }
        /// <summary>Gets the system's aquamarine color.</summary>
        public static RgbaColor Aquamarine { get { return new RgbaColor(0x7FFFD4FFU); } }
        /// <summary>Gets the system's dark green color.</summary>
        public static RgbaColor DarkGreen { get { return new RgbaColor(0x006400FFU); } }
        /// <summary>Gets the system's dark olive green color.</summary>
        public static RgbaColor DarkOliveGreen { get { return new RgbaColor(0x556B2FFFU); } }
        /// <summary>Gets the system's dark sea green color.</summary>
        public static RgbaColor DarkSeaGreen { get { return new RgbaColor(0x8FBC8FFFU); } }
        /// <summary>Gets the system's sea green color.</summary>
        public static RgbaColor SeaGreen { get { return new RgbaColor(0x2E8B57FFU); } }
        /// <summary>Gets the system's medium sea green color.</summary>
        public static RgbaColor MediumSeaGreen { get { return new RgbaColor(0x3CB371FFU); } }
        /// <summary>Gets the system's light sea green color.</summary>
        public static RgbaColor LightSeaGreen { get { return new RgbaColor(0x20B2AAFFU); } }
        /// <summary>Gets the system's pale green color.</summary>
        public static RgbaColor PaleGreen { get { return new RgbaColor(0x98FB98FFU); } }
        /// <summary>Gets the system's spring green color.</summary>
        public static RgbaColor SpringGreen { get { return new RgbaColor(0x00FF7FFFU); } }
        /// <summary>Gets the system's lawn green color.</summary>
        public static RgbaColor LawnGreen { get { return new RgbaColor(0x7CFC00FFU); } }
        /// <summary>Gets the system's green color.</summary>
        public static RgbaColor Green { get { return new RgbaColor(0x00FF00FFU); } }
        /// <summary>Gets the system's lime color.</summary>
        public static RgbaColor Lime { get { return new RgbaColor(0x00FF00FFU); } }
        /// <summary>Gets the system's Web green color.</summary>
        public static RgbaColor WebGreen { get { return new RgbaColor(0x008000ffU); } }
        /// <summary>Gets the system's chartreuse color.</summary>
        public static RgbaColor Chartreuse { get { return new RgbaColor(0x7FFF00FFU); } }
        /// <summary>Gets the system's medium spring green color.</summary>
        public static RgbaColor MediumSpringGreen { get { return new RgbaColor(0x00FA9AFFU); } }
        /// <summary>Gets the system's green yellow color.</summary>
        public static RgbaColor GreenYellow { get { return new RgbaColor(0xADFF2FFFU); } }
        /// <summary>Gets the system's lime green color.</summary>
        public static RgbaColor LimeGreen { get { return new RgbaColor(0x32CD32FFU); } }
        /// <summary>Gets the system's yellow green color.</summary>
        public static RgbaColor YellowGreen { get { return new RgbaColor(0x9ACD32FFU); } }
        /// <summary>Gets the system's forest green color.</summary>
        public static RgbaColor ForestGreen { get { return new RgbaColor(0x228B22FFU); } }
        /// <summary>Gets the system's olive drab color.</summary>
        public static RgbaColor OliveDrab { get { return new RgbaColor(0x6B8e23FFU); } }
        /// <summary>Gets the system's dark khaki color.</summary>
        public static RgbaColor DarkKhaki { get { return new RgbaColor(0xBDB76BFFU); } }
        /// <summary>Gets the system's khaki color.</summary>
        public static RgbaColor Khaki { get { return new RgbaColor(0xF0E68CFFU); } }
        /// <summary>Gets the system's pale goldenrod color.</summary>
        public static RgbaColor PaleGoldenrod { get { return new RgbaColor(0xEEE8AAFFU); } }
        /// <summary>Gets the system's light goldenrod yellow color.</summary>
        public static RgbaColor LightGoldenrodYellow { get { return new RgbaColor(0xFAFAD2FFU); } }
        /// <summary>Gets the system's light yellow color.</summary>
        public static RgbaColor LightYellow { get { return new RgbaColor(0xFFFFE0FFU); } }
        /// <summary>Gets the system's yellow color.</summary>
        public static RgbaColor Yellow { get { return new RgbaColor(0xFFFF00FFU); } }
        /// <summary>Gets the system's gold color.</summary>
        public static RgbaColor Gold { get { return new RgbaColor(0xFFD700FFU); } }
        /// <summary>Gets the system's light goldenrod color.</summary>
        public static RgbaColor LightGoldenrod { get { return new RgbaColor(0xEEDD82FFU); } }
        /// <summary>Gets the system's goldenrod color.</summary>
        public static RgbaColor Goldenrod { get { return new RgbaColor(0xDAA520FFU); } }
        /// <summary>Gets the system's dark goldenrod color.</summary>
        public static RgbaColor DarkGoldenrod { get { return new RgbaColor(0xB8860BFFU); } }
        /// <summary>Gets the system's rosy brown color.</summary>
        public static RgbaColor RosyBrown { get { return new RgbaColor(0xBC8F8FFFU); } }
        /// <summary>Gets the system's indian red color.</summary>
        public static RgbaColor IndianRed { get { return new RgbaColor(0xCD5C5CFFU); } }
        /// <summary>Gets the system's saddle brown color.</summary>
        public static RgbaColor SaddleBrown { get { return new RgbaColor(0x8B4513FFU); } }
        /// <summary>Gets the system's sienna color.</summary>
        public static RgbaColor Sienna { get { return new RgbaColor(0xA0522DFFU); } }
        /// <summary>Gets the system's peru color.</summary>
        public static RgbaColor Peru { get { return new RgbaColor(0xCD853FFFU); } }
        /// <summary>Gets the system's burlywood color.</summary>
        public static RgbaColor Burlywood { get { return new RgbaColor(0xDEB887FFU); } }
        /// <summary>Gets the system's beige color.</summary>
        public static RgbaColor Beige { get { return new RgbaColor(0xF5F5DCFFU); } }
        /// <summary>Gets the system's wheat color.</summary>
        public static RgbaColor Wheat { get { return new RgbaColor(0xF5DEB3FFU); } }
        /// <summary>Gets the system's sandy brown color.</summary>
        public static RgbaColor SandyBrown { get { return new RgbaColor(0xF4A460FFU); } }
        /// <summary>Gets the system's tan color.</summary>
        public static RgbaColor Tan { get { return new RgbaColor(0xD2B48CFFU); } }
        /// <summary>Gets the system's chocolate color.</summary>
        public static RgbaColor Chocolate { get { return new RgbaColor(0xD2691EFFU); } }
        /// <summary>Gets the system's firebrick color.</summary>
        public static RgbaColor Firebrick { get { return new RgbaColor(0xB22222FFU); } }
        /// <summary>Gets the system's brown color.</summary>
        public static RgbaColor Brown { get { return new RgbaColor(0xA52A2AFFU); } }
        /// <summary>Gets the system's dark salmon color.</summary>
        public static RgbaColor DarkSalmon { get { return new RgbaColor(0xE9967AFFU); } }
        /// <summary>Gets the system's salmon color.</summary>
        public static RgbaColor Salmon { get { return new RgbaColor(0xFA8072FFU); } }
        /// <summary>Gets the system's light salmon color.</summary>
        public static RgbaColor LightSalmon { get { return new RgbaColor(0xFFA07AFFU); } }
        /// <summary>Gets the system's orange color.</summary>
        public static RgbaColor Orange { get { return new RgbaColor(0xFFA500FFU); } }
        /// <summary>Gets the system's dark orange color.</summary>
        public static RgbaColor DarkOrange { get { return new RgbaColor(0xFF8C00FFU); } }
        /// <summary>Gets the system's coral color.</summary>
        public static RgbaColor Coral { get { return new RgbaColor(0xFF7F50FFU); } }
        /// <summary>Gets the system's light coral color.</summary>
        public static RgbaColor LightCoral { get { return new RgbaColor(0xF08080FFU); } }
        /// <summary>Gets the system's tomato color.</summary>
        public static RgbaColor Tomato { get { return new RgbaColor(0xFF6347FFU); } }
        /// <summary>Gets the system's orange red color.</summary>
        public static RgbaColor OrangeRed { get { return new RgbaColor(0xFF4500FFU); } }
        /// <summary>Gets the system's red color.</summary>
        public static RgbaColor Red { get { return new RgbaColor(0xFF0000FFU); } }
        /// <summary>Gets the system's hot pink color.</summary>
        public static RgbaColor HotPink { get { return new RgbaColor(0xFF69B4FFU); } }
        /// <summary>Gets the system's deep pink color.</summary>
        public static RgbaColor DeepPink { get { return new RgbaColor(0xFF1493FFU); } }
        /// <summary>Gets the system's pink color.</summary>
        public static RgbaColor Pink { get { return new RgbaColor(0xFFC0CBFFU); } }
        /// <summary>Gets the system's light pink color.</summary>
        public static RgbaColor LightPink { get { return new RgbaColor(0xFFB6C1FFU); } }
        /// <summary>Gets the system's pale violet red color.</summary>
        public static RgbaColor PaleVioletRed { get { return new RgbaColor(0xDB7093FFU); } }
        /// <summary>Gets the system's maroon color.</summary>
        public static RgbaColor Maroon { get { return new RgbaColor(0xB03060FFU); } }
        /// <summary>Gets the system's Web maroon color.</summary>
        public static RgbaColor WebMaroon { get { return new RgbaColor(0x800000ffU); } }
        /// <summary>Gets the system's medium violet red color.</summary>
        public static RgbaColor MediumVioletRed { get { return new RgbaColor(0xC71585FFU); } }
        /// <summary>Gets the system's violet red color.</summary>
        public static RgbaColor VioletRed { get { return new RgbaColor(0xD02090FFU); } }
        /// <summary>Gets the system's magenta color.</summary>
        public static RgbaColor Magenta { get { return new RgbaColor(0xFF00FFFFU); } }
        /// <summary>Gets the system's fuchsia color.</summary>
        public static RgbaColor Fuchsia { get { return new RgbaColor(0xFF00FFFFU); } }
        /// <summary>Gets the system's violet color.</summary>
        public static RgbaColor Violet { get { return new RgbaColor(0xEE82EEFFU); } }
        /// <summary>Gets the system's plum color.</summary>
        public static RgbaColor Plum { get { return new RgbaColor(0xDDA0DDFFU); } }
        /// <summary>Gets the system's orchid color.</summary>
        public static RgbaColor Orchid { get { return new RgbaColor(0xDA70D6FFU); } }
        /// <summary>Gets the system's medium orchid color.</summary>
        public static RgbaColor MediumOrchid { get { return new RgbaColor(0xBA55D3FFU); } }
        /// <summary>Gets the system's dark orchid color.</summary>
        public static RgbaColor DarkOrchid { get { return new RgbaColor(0x9932CCFFU); } }
        /// <summary>Gets the system's dark violet color.</summary>
        public static RgbaColor DarkViolet { get { return new RgbaColor(0x9400D3FFU); } }
        /// <summary>Gets the system's blue violet color.</summary>
        public static RgbaColor BlueViolet { get { return new RgbaColor(0x8A2BE2FFU); } }
        /// <summary>Gets the system's purple color.</summary>
        public static RgbaColor Purple { get { return new RgbaColor(0xA020F0FFU); } }
        /// <summary>Gets the system's web purple color.</summary>
        public static RgbaColor WebPurple { get { return new RgbaColor(0x800080ffU); } }
        /// <summary>Gets the system's medium purple color.</summary>
        public static RgbaColor MediumPurple { get { return new RgbaColor(0x9370DBFFU); } }
        /// <summary>Gets the system's thistle color.</summary>
        public static RgbaColor Thistle { get { return new RgbaColor(0xD8BFD8FFU); } }
        /// <summary>Gets the system's dark gray color.</summary>
        public static RgbaColor DarkGrey { get { return new RgbaColor(0xA9A9A9FF); } }
        /// <summary>Gets the system's dark gray color.</summary>
        public static RgbaColor DarkGray { get { return new RgbaColor(0xA9A9A9FF); } }
        /// <summary>Gets the system's dark blue color.</summary>
        public static RgbaColor DarkBlue { get { return new RgbaColor(0x00008BFFU); } }
        /// <summary>Gets the system's dark cyan color.</summary>
        public static RgbaColor DarkCyan { get { return new RgbaColor(0x008B8BFFU); } }
        /// <summary>Gets the system's dark magenta color.</summary>
        public static RgbaColor DarkMagenta { get { return new RgbaColor(0x8B008BFFU); } }
        /// <summary>Gets the system's dark red color.</summary>
        public static RgbaColor DarkRed { get { return new RgbaColor(0x8B0000FFU); } }
        /// <summary>Gets the system's light green color.</summary>
        public static RgbaColor LightGreen { get { return new RgbaColor(0x90EE90FFU); } }
        /// <summary>Gets the system's crimson color.</summary>
        public static RgbaColor Crimson { get { return new RgbaColor(0xDC143CFFU); } }
        /// <summary>Gets the system's indigo color.</summary>
        public static RgbaColor Indigo { get { return new RgbaColor(0x4B0082FFU); } }
        /// <summary>Gets the system's olive color.</summary>
        public static RgbaColor Olive { get { return new RgbaColor(0x808000FFU); } }
        /// <summary>Gets the system's rebecca purple color.</summary>
        public static RgbaColor RebeccaPurple { get { return new RgbaColor(0x663399FFU); } }
        /// <summary>Gets the system's silver color.</summary>
        public static RgbaColor Silver { get { return new RgbaColor(0xC0C0C0FFU); } }
        /// <summary>Gets the system's teal color.</summary>
        public static RgbaColor Teal { get { return new RgbaColor(0x008080FFU); } }

        /// <summary>
        /// This resolves CSS color keywords for parsing. It is separate from the static properties,
        /// and its values are the ones used when text is parsed.
        /// </summary>
        private class NamedCssColors
        {
            /// <summary>
            /// Keys are lowercase CSS names. Values are packed as 0xRRGGBBAA, the same layout as
            /// the value field.
            /// </summary>
            private static readonly Dictionary<string, uint> namedColors = new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
            {
                {"transparent", 0x00000000U},
                {"antiquewhite", 0xFAEBD7FFU},
                {"aqua", 0x00FFFFFFU},
                {"aquamarine", 0x7FFFD4FFU},
                {"azure", 0xF0FFFFFFU},
                {"beige", 0xF5F5DCFFU},
                {"bisque", 0xFFE4C4FFU},
                {"black", 0x000000FFU},
                {"blanchedalmond", 0xFFEBCDFFU},
                {"blue", 0x0000FFFFU},
                {"blueviolet", 0x8A2BE2FFU},
                {"brown", 0xA52A2AFFU},
                {"burlywood", 0xDEB887FFU},
                {"cadetblue", 0x5F9EA0FFU},
                {"chartreuse", 0x7FFF00FFU},
                {"chocolate", 0xD2691EFFU},
                {"coral", 0xFF7F50FFU},
                {"cornflowerblue", 0x6495EDFFU},
                {"cornsilk", 0xFFF8DCFFU},
                {"crimson", 0xDC143CFFU},
                {"cyan", 0x00FFFFFFU},
                {"darkblue", 0x00008BFFU},
                {"darkcyan", 0x008B8BFFU},
                {"darkgoldenrod", 0xB8860BFFU},
                {"darkgray", 0xA9A9A9FFU},
                {"darkgreen", 0x006400FFU},
                {"darkgrey", 0xA9A9A9FFU},
                {"darkkhaki", 0xBDB76BFFU},
                {"darkmagenta", 0x8B008BFFU},
                {"darkolivegreen", 0x556B2FFFU},
                {"darkorange", 0xFF8C00FFU},
                {"darkorchid", 0x9932CCFFU},
                {"darkred", 0x8B0000FFU},
                {"darksalmon", 0xE9967AFFU},
                {"darkseagreen", 0x8FBC8FFFU},
                {"darkslateblue", 0x483D8BFFU},
                {"darkslategray", 0x2F4F4FFFU},
                {"darkslategrey", 0x2F4F4FFFU},
                {"darkturquoise", 0x00CED1FFU},
                {"darkviolet", 0x9400D3FFU},
                {"deeppink", 0xFF1493FFU},
                {"deepskyblue", 0x00BFFFFFU},
                {"dimgray", 0x696969FFU},
                {"dimgrey", 0x696969FFU},
                {"dodgerblue", 0x1E90FFFFU},
                {"firebrick", 0xB22222FFU},
                {"floralwhite", 0xFFFAF0FFU},
                {"forestgreen", 0x228B22FFU},
                {"fuchsia", 0xFF00FFFFU},
                {"gainsboro", 0xDCDCDCFFU},
                {"ghostwhite", 0xF8F8FFFFU},
                {"gold", 0xFFD700FFU},
                {"goldenrod", 0xDAA520FFU},
                {"gray", 0x808080FFU},
                {"green", 0x008000FFU},
                {"greenyellow", 0xADFF2FFFU},
                {"grey", 0x808080FFU},
                {"honeydew", 0xF0FFF0FFU},
                {"hotpink", 0xFF69B4FFU},
                {"indianred", 0xCD5C5CFFU},
                {"indigo", 0x4B0082FFU},
                {"ivory", 0xFFFFF0FFU},
                {"khaki", 0xF0E68CFFU},
                {"lavender", 0xE6E6FAFFU},
                {"lavenderblush", 0xFFF0F5FFU},
                {"lawngreen", 0x7CFC00FFU},
                {"lemonchiffon", 0xFFFACDFFU},
                {"lightblue", 0xADD8E6FFU},
                {"lightcoral", 0xF08080FFU},
                {"lightcyan", 0xE0FFFFFFU},
                {"lightgoldenrodyellow", 0xFAFAD2FFU},
                {"lightgray", 0xD3D3D3FFU},
                {"lightgreen", 0x90EE90FFU},
                {"lightgrey", 0xD3D3D3FFU},
                {"lightpink", 0xFFB6C1FFU},
                {"lightsalmon", 0xFFA07AFFU},
                {"lightseagreen", 0x20B2AAFFU},
                {"lightskyblue", 0x87CEFAFFU},
                {"lightslategray", 0x778899FFU},
                {"lightslategrey", 0x778899FFU},
                {"lightsteelblue", 0xB0C4DEFFU},
                {"lightyellow", 0xFFFFE0FFU},
                {"lime", 0x00FF00FFU},
                {"limegreen", 0x32CD32FFU},
                {"linen", 0xFAF0E6FFU},
                {"magenta", 0xFF00FFFFU},
                {"maroon", 0x800000FFU},
                {"mediumaquamarine", 0x66CDAAFFU},
                {"mediumblue", 0x0000CDFFU},
                {"mediumorchid", 0xBA55D3FFU},
                {"mediumpurple", 0x9370DBFFU},
                {"mediumseagreen", 0x3CB371FFU},
                {"mediumslateblue", 0x7B68EEFFU},
                {"mediumspringgreen", 0x00FA9AFFU},
                {"mediumturquoise", 0x48D1CCFFU},
                {"mediumvioletred", 0xC71585FFU},
                {"midnightblue", 0x191970FFU},
                {"mintcream", 0xF5FFFAFFU},
                {"mistyrose", 0xFFE4E1FFU},
                {"moccasin", 0xFFE4B5FFU},
                {"navajowhite", 0xFFDEADFFU},
                {"navy", 0x000080FFU},
                {"oldlace", 0xFDF5E6FFU},
                {"olive", 0x808000FFU},
                {"olivedrab", 0x6B8E23FFU},
                {"orange", 0xFFA500FFU},
                {"orangered", 0xFF4500FFU},
                {"orchid", 0xDA70D6FFU},
                {"palegoldenrod", 0xEEE8AAFFU},
                {"palegreen", 0x98FB98FFU},
                {"paleturquoise", 0xAFEEEEFFU},
                {"palevioletred", 0xDB7093FFU},
                {"papayawhip", 0xFFEFD5FFU},
                {"peachpuff", 0xFFDAB9FFU},
                {"peru", 0xCD853FFFU},
                {"pink", 0xFFC0CBFFU},
                {"plum", 0xDDA0DDFFU},
                {"powderblue", 0xB0E0E6FFU},
                {"purple", 0x800080FFU},
                {"rebeccapurple", 0x663399FFU},
                {"red", 0xFF0000FFU},
                {"rosybrown", 0xBC8F8FFFU},
                {"royalblue", 0x4169E1FFU},
                {"saddlebrown", 0x8B4513FFU},
                {"salmon", 0xFA8072FFU},
                {"sandybrown", 0xF4A460FFU},
                {"seagreen", 0x2E8B57FFU},
                {"seashell", 0xFFF5EEFFU},
                {"sienna", 0xA0522DFFU},
                {"silver", 0xC0C0C0FFU},
                {"skyblue", 0x87CEEBFFU},
                {"slateblue", 0x6A5ACDFFU},
                {"slategray", 0x708090FFU},
                {"slategrey", 0x708090FFU},
                {"snow", 0xFFFAFAFFU},
                {"springgreen", 0x00FF7FFFU},
                {"steelblue", 0x4682B4FFU},
                {"tan", 0xD2B48CFFU},
                {"teal", 0x008080FFU},
                {"thistle", 0xD8BFD8FFU},
                {"tomato", 0xFF6347FFU},
                {"turquoise", 0x40E0D0FFU},
                {"violet", 0xEE82EEFFU},
                {"wheat", 0xF5DEB3FFU},
                {"white", 0xFFFFFFFFU},
                {"whitesmoke", 0xF5F5F5FFU},
                {"yellow", 0xFFFF00FFU},
                {"yellowgreen", 0x9ACD32FFU},
            };

            public static bool TryParse(string input, out RgbaColor result)
            {
                // Lookups ignore case because of the dictionary's comparer, so "Red" and "RED"
                // both match.
                if (namedColors.TryGetValue(input, out var rgba))
                {
                    result = new RgbaColor(rgba);
                    return true;
                }

                result = default;
                return false;
            }
        }

        /// <summary>
        /// Red is stored in the high byte and alpha in the low byte.
        /// </summary>
        private uint value;

        private RgbaColor(int a, int r, int g, int b)
        {
            // The shift of red by 24 can set the sign bit, so the packing is unchecked. Callers
            // must pass values in 0..255, or the bytes overlap.
            this.value = unchecked((uint)((r << 24) | (g << 16) | (b << 8) | a));
        }

        private RgbaColor(uint rgba)
        {
            this.value = rgba;
        }

        /// <summary>
        /// Returns a <see cref="UInt32" /> representing this color.
        /// </summary>
        /// <returns>A <see cref="UInt32" /> representing this color.</returns>
        public uint ToRgba()
        {
            return value;
        }

        /// <summary>
        /// Gets the red component of the color.
        /// </summary>
        /// <returns>An <see cref="Int32" /> value between 0 - 255 representing the red component of this color.</returns>
        public int R
        {
            get
            {
                // Red is the top byte, so a shift alone isolates it without a mask.
                return unchecked((int)(value >> 24));
            }
        }

        /// <summary>
        /// Gets the green component of the color.
        /// </summary>
        /// <returns>An <see cref="Int32" /> value between 0 - 255 representing the green component of this color.</returns>
        public int G
        {
            get
            {
                return unchecked((int)(value >> 16) & 0xff);
            }
        }

        /// <summary>
        /// Gets the blue component of the color.
        /// </summary>
        /// <returns>An <see cref="Int32" /> value between 0 - 255 representing the blue component of this color.</returns>
        public int B
        {
            get
            {
                return unchecked((int)(value >> 8) & 0xff);
            }
        }

        /// <summary>
        /// Gets the alpha component of the color.
        /// </summary>
        /// <returns>An <see cref="Int32" /> value between 0 - 255 representing the alpha component of this color.</returns>
        public int A
        {
            get
            {
                // Alpha is the low byte, so it needs only a mask.
                return unchecked((int)value & 0xff);
            }
        }

        /// <summary>
        /// Returns a string representation of this color, in the form `#rrggbbaa`.
        /// </summary>
        public override string ToString()
        {
            // The output is always eight lowercase hex digits with alpha last. For example, Red
            // gives "#ff0000ff" and Transparent gives "#00000000".
            return "#" + value.ToString("x8");
        }

        /// <summary>
        /// Returns a string representation of this color using the given format and the invariant culture.
        /// </summary>
        /// <param name="format">The format containing the placeholders R, G, B, A, r, g, b and a.</param>
        public string ToString(string format)
        {
            return ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns a string representation of this color using the given format. A doubled placeholder
        /// (RR, rr, ...) prints the component as two hex digits, a single uppercase placeholder prints it
        /// as a decimal number.
        /// </summary>
        /// <param name="format">The format containing the placeholders R, G, B, A, r, g, b and a.</param>
        /// <param name="formatProvider">The provider used to format the numbers.</param>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }

            // The capacity is a guess. A decimal placeholder can grow from 1 to 3 characters.
            var sb = new StringBuilder(format.Length * 3);
            const string placeholders = "RGBArgba";

            int startPosition = 0;
            while (startPosition < format.Length)
            {
                // Find the next placeholder.
                int placeholderPosition = format.IndexOfAny(placeholders.ToCharArray(), startPosition);
                if (placeholderPosition < 0)
                    break;

                // Copy the string before the placeholder.
                sb.Append(format, startPosition, placeholderPosition - startPosition);

                // Parse the placeholder
                // Continue after it.
                startPosition = placeholderPosition + 1;

                int numberToPrint;
                bool uppercaseHex;
                switch (format[placeholderPosition])
                {
                    case 'R': numberToPrint = R; uppercaseHex = true; break;
                    case 'G': numberToPrint = G; uppercaseHex = true; break;
                    case 'B': numberToPrint = B; uppercaseHex = true; break;
                    case 'A': numberToPrint = A; uppercaseHex = true; break;
                    case 'r': numberToPrint = R; uppercaseHex = false; break;
                    case 'g': numberToPrint = G; uppercaseHex = false; break;
                    case 'b': numberToPrint = B; uppercaseHex = false; break;
                    case 'a': numberToPrint = A; uppercaseHex = false; break;
                    // This cannot be reached while the placeholder set here matches the cases
                    // above.
                    default: throw new Exception("Unknown placeholder.");
                }

                // Is it repeated?
                if (placeholderPosition + 1 < format.Length
                    && format[placeholderPosition] == format[placeholderPosition + 1])
                {
                    startPosition++;
                    sb.Append(numberToPrint.ToString(uppercaseHex ? "X2" : "x2", formatProvider));
                }
                // A single uppercase placeholder prints the decimal value.
                else if (uppercaseHex)
                {
                    // For Red, "R,G,B" gives "255,0,0".
                    sb.Append(numberToPrint.ToString(formatProvider));
                }
                else
                {
                    // A single lowercase letter is copied literally. This lets "rgb(R,G,B)" render
                    // as "rgb(255,0,0)".
                    sb.Append(format[placeholderPosition]);
                }
            }

            // The rest of the string.
            if (startPosition < format.Length)
                sb.Append(format, startPosition, format.Length - startPosition);

            return sb.ToString();
        }

        /// <summary>
        /// Returns a hash code for this color.
        /// </summary>
        /// <returns>An <see cref="Int32" /> hash code value.</returns>
        public override int GetHashCode()
        {
            // The packed value is itself the hash, so colors that are equal hash alike, and colors
            // with alpha 0 but different RGB hash differently.
            return unchecked((int)value);
        }

        /// <summary>
        /// Compares this color with other object.
        /// </summary>
        /// <param name="obj">An <see cref="Object" /> to compare.</param>
        /// <returns>True if <see cref="obj"/> is a <see cref="RgbaColor" /> that has the same <see cref="R" />,
        /// <see cref="G" />, <see cref="B" />, and <see cref="A" /> values as this color.</returns>
        public override bool Equals(object obj)
        {
            return obj is RgbaColor && Equals((RgbaColor)obj);
        }

        /// <summary>
        /// Compares this color with another color.
        /// </summary>
        /// <param name="other">A <see cref="RgbaColor" /> to compare with this color.</param>
        /// <returns>True if <see cref="other"/> has the same <see cref="R" />, <see cref="G" />, <see cref="B" />,
        /// and <see cref="A" /> values as this color.</returns>
        public bool Equals(RgbaColor other)
        {
            // Equality compares all 32 bits, alpha and RGB together, as the remarks on the type
            // describe.
            return other.value == this.value;
        }

        /// <summary>
        /// Compares two colors.
        /// </summary>
        /// <param name="a">A <see cref="RgbaColor" /> to compare with <see cref="b"/></param>
        /// <param name="b">A <see cref="RgbaColor" /> to compare with <see cref="a"/></param>
        /// <returns>True if <see cref="a" /> has the same <see cref="R" />, <see cref="G" />, <see cref="B" />,
        /// and <see cref="A" /> values as <see cref="b"/>.</returns>
        public static bool operator ==(RgbaColor a, RgbaColor b)
        {
            return a.value == b.value;
        }

        /// <summary>
        /// Compares two colors.
        /// </summary>
        /// <param name="a">A <see cref="RgbaColor" /> to compare with <see cref="b"/></param>
        /// <param name="b">A <see cref="RgbaColor" /> to compare with <see cref="a"/></param>
        /// <returns>False if <see cref="a" /> has the same <see cref="R" />, <see cref="G" />, <see cref="B" />,
        /// and <see cref="A" /> values as <see cref="b"/>.</returns>
        public static bool operator !=(RgbaColor a, RgbaColor b)
        {
            return a.value != b.value;
        }

        /// <summary>
        /// Parses a string for a color value and attempts to return it.
        /// The function accepts a name as recognized by CSS,
        /// a hex rgb(a) format and CSS functions rgba, rgb, hsla, hsl and hwb.
        /// The parsed color is stored into the result parameter.
        /// </summary>
        /// <param name="input">The string to be parsed.</param>
        /// <param name="result">If this method returns true contains the  parsed color. If it returns false contains transparent.</param>
        /// <returns>True if the color has been succesfully parsed, false otherwise.</returns>
        public static bool TryParse(string input, out RgbaColor result)
        {
            return TryParse(input, out result, false);
        }

        /// <summary>
        /// Parses a string for a color value and returns it.
        /// The function accepts a name as recognized by CSS,
        /// a hex rgb(a) format and CSS functions rgba, rgb, hsla, hsl and hwb.
        /// </summary>
        /// <param name="input">The string to be parsed.</param>
        /// <returns>The parsed <see cref="RgbaColor"/> value.</returns>
        /// <exception cref="FormatException">The parsed string is not a valid color definition.</exception>
        public static RgbaColor Parse(string input)
        {
            // When throwOnError is true, every failure path throws. So the result returned here is
            // always a successfully parsed color.
            TryParse(input, out RgbaColor result, true);
            return result;
        }

        /// <summary>
        /// Names are tried before the hex pattern, so any input found in the name table never
        /// reaches hex parsing.
        /// </summary>
        private static bool TryParse(string input, out RgbaColor result, bool throwOnError)
        {
            // A null input throws only from Parse. TryParse returns false with the default color,
            // which has the same value as Transparent.
            if (input is null)
            {
                if (throwOnError)
                    throw new ArgumentNullException(nameof(input));

                result = default;
                return false;
            }

            // Named colors
            if (NamedCssColors.TryParse(input, out result))
                return true;

            // Check if it's a hex string (i.e. FFF, #FFF, FFFF, #FFFF, FFFFFF, #FFFFFF, FFFFFFFF, #FFFFFFFF).

            if (Regex.Match(input, @"^#?[0-9a-fA-F]+$").Success)
            {
                if (TryParseHexColor(input, out result))
                    return true;

                if (throwOnError)
                    throw new FormatException($"'{input}' is not a valid hexadecimal color.");

                return false;
            }

            // Check if it's a function.

            var commaSeparated = Regex.Match(input, @"^(rgba?)\(([^,]+),([^,]+),([^,]+)(?:,([^,]+))?\)$");
            if (commaSeparated.Success)
            {
                // rgb() and rgba() both accept an optional alpha. A 0..1 float alpha is converted
                // to an integer 0..255 before FromArgb.
                if (TryParseRgbComponent(commaSeparated.Groups[2].Value, out int red)
                    && TryParseRgbComponent(commaSeparated.Groups[3].Value, out int green)
                    && TryParseRgbComponent(commaSeparated.Groups[4].Value, out int blue)
                    && TryParseIntegerAlpha(commaSeparated.Groups[5].Value, out int alpha))
                {
                    result = FromArgb(alpha, red, green, blue);
                    return true;
                }

                if (throwOnError)
                    throw new FormatException($"'{input}' is not a valid {commaSeparated.Groups[1].Value}() color.");

                return false;
            }

            // The hsl() arguments must be a hue followed by two percentages. The parsed values
            // already lie in the ranges FromHsl checks, so this branch does not throw from there.
            var hslComma = Regex.Match(input, @"^(hsla?)\(([^,]+),([^,]+),([^,]+)(?:,([^,]+))?\)$");
            if (hslComma.Success)
            {
                if (TryParseHue(hslComma.Groups[2].Value, out float hue)
                    && TryParsePercent(hslComma.Groups[3].Value, out float saturation)
                    && TryParsePercent(hslComma.Groups[4].Value, out float lightness)
                    && TryParseAlpha(hslComma.Groups[5].Value, out float alpha))
                {
                    result = FromHsl(hue, saturation, lightness, alpha);
                    return true;
                }

                if (throwOnError)
                    throw new FormatException($"'{input}' is not a valid {hslComma.Groups[1].Value}() color.");

                return false;
            }

            // hwb() takes a hue, then whiteness and blackness as percentages, plus an optional
            // alpha.
            var hwb = Regex.Match(input, @"^hwb\(([^,]+),([^,]+),([^,]+)(?:,([^,]+))?\)$");
            if (hwb.Success)
            {
                if (TryParseHue(hwb.Groups[1].Value, out float hue)
                    && TryParsePercent(hwb.Groups[2].Value, out float whiteness)
                    && TryParsePercent(hwb.Groups[3].Value, out float blackness)
                    && TryParseAlpha(hwb.Groups[4].Value, out float alpha))
                {
                    result = FromHwb(hue, whiteness, blackness, alpha);
                    return true;
                }

                if (throwOnError)
                    throw new FormatException($"'{input}' is not a valid hwb() color.");

                return false;
            }

            // Input made only of letters is reported as an unknown name. Everything else is
            // reported as a malformed color.
            if (throwOnError)
            {
                throw new FormatException(Regex.IsMatch(input, @"^[a-zA-Z]+$")
                    ? $"'{input}' is not a known named color."
                    : $"'{input}' is not a valid color.");
            }

            return false;
        }

        private static bool TryParsePercent(string input, out float result)
        {
            bool percentFound = false;

            input = Regex.Replace(
                input,
                @"%\s*$",
                m =>
                {
                    percentFound = true;
                    return "";
                });

            // Saturation, lightness, whiteness and blackness must end in '%'. A plain number is
            // rejected rather than read as a fraction.
            if (!percentFound || !float.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                result = 0f;
                return false;
            }

            result *= 0.01f;

            // Out-of-range percentages are clamped to [0, 1], not rejected, so "150%" reads as 1.
            if (result < 0f) result = 0f;
            else if (result > 1f) result = 1f;

            return true;
        }

        private static bool TryParseIntegerAlpha(string input, out int result)
        {
            if (TryParseAlpha(input, out float alpha))
            {
                // The value is truncated, not rounded: 0.5 gives 127 and 1 gives 255.
                result = unchecked((int)(255 * alpha));
                return true;
            }

            result = 0;
            return false;
        }

        private static bool TryParseAlpha(string input, out float result)
        {
            // An omitted fourth argument gives an empty group value, which means fully opaque.
            if (string.IsNullOrEmpty(input))
            {
                result = 1.0f;
                return true;
            }

            bool percentFound = false;
            var percentMatch = Regex.Match(input, @"%\s*$");
            if (percentMatch.Success)
            {
                input = input.Substring(0, percentMatch.Index);
                percentFound = true;
            }

            if (!float.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                result = 0f;
                return false;
            }

            // Alpha may be a fraction such as "0.5" or a percentage such as "50%". Both are then
            // clamped to [0, 1].
            if (percentFound)
                result *= 0.01f;

            if (result < 0f) result = 0f;
            else if (result > 1f) result = 1f;

            return true;
        }

        private static bool TryParseRgbComponent(string input, out int result)
        {
            bool percentFound = false;

            var percentMatch = Regex.Match(input, @"%\s*$");
            if (percentMatch.Success)
            {
                input = input.Substring(0, percentMatch.Index);
                percentFound = true;
            }

            if (!float.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            {
                result = 0;
                return false;
            }

            // A percentage is scaled to 0..255 and truncated. For example, "50%" gives 127.5,
            // which becomes 127.
            if (percentFound)
                number *= 2.55f;

            result = unchecked((int)number);
            // Out-of-range components such as "300" or "-5" are clamped to the nearest bound
            // instead of failing the parse.
            if (result < 0) result = 0;
            else if (result > 255) result = 255;

            return true;
        }

        private static bool TryParseHue(string input, out float result)
        {
            string unit = "deg";

            // A trailing unit is cut off case-insensitively and lowercased so the switch matches.
            // With no unit, the number is taken as degrees.
            input = Regex.Replace(
                input,
                @"(deg|grad|rad|turn)\s*$",
                m =>
                {
                    unit = m.Groups[1].Value.ToLowerInvariant();
                    return "";
                },
                RegexOptions.IgnoreCase);

            // float.TryParse with NumberStyles.Float allows leading and trailing spaces, so "rgb(
            // 1 , 2 , 3 )" still parses without a trim.
            if (!float.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                result = 0f;
                return false;
            }

            switch (unit)
            {
                case "grad":
                    result /= 400f;
                    break;
                case "rad":
                    // Radians are turned into a fraction of a full circle. A value with "turn" is
                    // already in turns and is left as is.
                    result /= 2f * 3.14159265358979323f;
                    break;
                case "turn":
                    break;
                default:
                    result /= 360f;
                    break;
            }

            // Hue is wrapped into [0, 1) because FromHsl and FromHwb reject values outside [0, 1].
            // For example, -90deg gives -0.25, which becomes 0.75, and 360deg gives 0.
            result %= 1f;
            if (result < 0f) result += 1f;

            return true;
        }

        private static bool TryParseHexColor(string input, out RgbaColor result)
        {
            // The longest accepted form is '#' plus 8 digits, which is 9 characters. Anything
            // longer is rejected before parsing, so the value always fits a uint. Lengths 1, 2, 5
            // and 7 fall through the switch and return false.
            if (input.Length < 10)
            {
                // The caller's regex guarantees at least one hex digit, so input[0] exists here.
                if (input[0] == '#')
                    input = input.Substring(1);

                // HexNumber does not accept a leading '#', which is why it is stripped first.
                if (uint.TryParse(input, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint unpacked))
                {
                    switch (input.Length)
                    {
                        case 3:
                            // Each of the three nibbles is doubled into a full byte and alpha is
                            // set to 0xff. For "F80", 0xF80 becomes 0xFF8800FF. The 0xf00 nibble
                            // shifted by 20 and by 16 lands in bits 28-31 and 24-27.
                            result = FromRgba(((unpacked & 0xf00) << 20) | ((unpacked & 0xf00) << 16)
                                | ((unpacked & 0xf0) << 16) | ((unpacked & 0xf0) << 12)
                                | ((unpacked & 0xf) << 12) | ((unpacked & 0xf) << 8) | 0xff);
                            return true;
                        case 4:
                            // Same doubling with four nibbles, where the last nibble is alpha. For
                            // "F80C", the result is 0xFF8800CC.
                            result = FromRgba(((unpacked & 0xf000) << 16) | ((unpacked & 0xf000) << 12)
                                | ((unpacked & 0xf00) << 12) | ((unpacked & 0xf00) << 8)
                                | ((unpacked & 0xf0) << 8) | ((unpacked & 0xf0) << 4)
                                | ((unpacked & 0xf) << 4) | (unpacked & 0xf));
                            return true;
                        case 6:
                            // Six digits carry only RGB, so they move up one byte and opaque alpha
                            // fills the low byte.
                            result = FromRgba((unpacked << 8) | 0xff);
                            return true;
                        case 8:
                            result = FromRgba(unpacked);
                            return true;
                    }
                }
            }

            result = default;
            return false;
        }

        /// <summary>
        /// Creates a RgbaColor from the specified red, green, blue, and alpha values.
        /// </summary>
        /// <param name="alpha">The alpha component. Valid values are between 0 and 255.</param>
        /// <param name="red">The red component. Valid values are between 0 and 255.</param>
        /// <param name="green">The green component. Valid values are between 0 and 255.</param>
        /// <param name="blue">The blue component. Valid values are between 0 and 255.</param>
        /// <returns>The <see cref="RgbaColor" /> that this method creates.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="alpha"/>, <paramref name="red"/>, <paramref name="green"/>, or <paramref name="blue"/>
        /// are less than zero or greater than 255.
        /// </exception>
        public static RgbaColor FromArgb(int alpha, int red, int green, int blue)
        {
            // Only the argument order differs. Validation happens in FromRgba.
            return FromRgba(red, green, blue, alpha);
        }

        /// <summary>
        /// Creates a RgbaColor object from the specified red, green, and blue values, with an alpha value of 255.
        /// </summary>
        /// <param name="red">The red component, between 0 and 255.</param>
        /// <param name="green">The green component, between 0 and 255.</param>
        /// <param name="blue">The blue component, between 0 and 255.</param>
        /// <returns>An RgbaColor object that has the specified red, green, and blue values, and an alpha value of 255.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="red"/>, <paramref name="green"/>, or <paramref name="blue"/> are less than zero or greater than 255.
        /// </exception>
        public static RgbaColor FromRgb(int red, int green, int blue)
        {
            // This is always fully opaque.
            return FromRgba(red, green, blue, 255);
        }

        /// <summary>
        /// Creates a RgbaColor from the specified red, green, blue and alpha values.
        /// </summary>
        /// <param name="red">The red component. Valid values are between 0 and 255.</param>
        /// <param name="green">The green component. Valid values are between 0 and 255.</param>
        /// <param name="blue">The blue component. Valid values are between 0 and 255.</param>
        /// <param name="alpha">The alpha component. Valid values are between 0 and 255.</param>
        /// <returns>The <see cref="RgbaColor" /> that this method creates.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="alpha"/>, <paramref name="red"/>, <paramref name="green"/>, or <paramref name="blue"/>
        /// are less than zero or greater than 255.
        /// </exception>
        public static RgbaColor FromRgba(int red, int green, int blue, int alpha)
        {
            // Each component is checked because the packing constructor does not mask its inputs.
            if (red < 0 || red > 255)
            {
                throw new ArgumentOutOfRangeException(nameof(red),
                    $"Value {red} is not a valid value of {nameof(red)}. Allowed values are in the range [0, 255].");
            }

            if (green < 0 || green > 255)
            {
                throw new ArgumentOutOfRangeException(nameof(green),
                    $"Value {green} is not a valid value of {nameof(green)}. Allowed values are in the range [0, 255].");
            }

            if (blue < 0 || blue > 255)
            {
                throw new ArgumentOutOfRangeException(nameof(blue),
                    $"Value {blue} is not a valid value of {nameof(blue)}. Allowed values are in the range [0, 255].");
            }

            if (alpha < 0 || alpha > 255)
            {
                throw new ArgumentOutOfRangeException(nameof(alpha),
                    $"Value {alpha} is not a valid value of {nameof(alpha)}. Allowed values are in the range [0, 255].");
            }

            // The private constructor takes alpha first, so the arguments are reordered here.
            return new RgbaColor(alpha, red, green, blue);
        }

        /// <summary>
        /// Creates a RgbaColor from the specified rgba packed <see cref="UInt32" /> value.
        /// </summary>
        /// <param name="rgba">The packed rgba value.</param>
        /// <returns>A <see cref="RgbaColor" /> that with the specified packed value.</returns>
        public static RgbaColor FromRgba(uint rgba)
        {
            // Any uint is a valid packed color, so nothing is validated.
            return new RgbaColor(rgba);
        }

        /// <summary>
        /// Creates a RgbaColor from the specified hue, saturation and lightness values, with an alpha value of 1.
        /// </summary>
        /// <param name="hue">The hue amount, between 0 and 1.</param>
        /// <param name="saturation">The saturation amount, between 0 and 1.</param>
        /// <param name="lightness">The lightness amount, between 0 and 1.</param>
        /// <returns>A <see cref="RgbaColor"/> that represents the resulting color.</returns>
        public static RgbaColor FromHsl(float hue, float saturation, float lightness)
        {
            // Alpha 1 gives an alpha byte of 255.
            return FromHsl(hue, saturation, lightness, 1f);
        }

        /// <summary>
        /// Creates a RgbaColor from the specified hue, saturation, lightness and alpha values.
        /// </summary>
        /// <param name="hue">The hue amount, between 0 and 1.</param>
        /// <param name="saturation">The saturation amount, between 0 and 1.</param>
        /// <param name="lightness">The lightness amount, between 0 and 1.</param>
        /// <param name="alpha">The alpha amount, between 0 and 1.</param>
        /// <returns>A <see cref="RgbaColor"/> that represents the resulting color.</returns>
        public static RgbaColor FromHsl(float hue, float saturation, float lightness, float alpha)
        {
            // A NaN is tested on its own because every comparison with NaN is false, so it would
            // pass the range check below.
            if (float.IsNaN(hue))
                throw new ArgumentOutOfRangeException(nameof(hue), "NaN is not a valid hue. Allowed values are in the range [0, 1].");

            if (hue < 0f || hue > 1f)
            {
                throw new ArgumentOutOfRangeException(nameof(hue),
                    $"Value {hue} is not a valid {nameof(hue)}. Allowed values are in the range [0, 1].");
            }

            if (float.IsNaN(saturation))
                throw new ArgumentOutOfRangeException(nameof(saturation), "NaN is not a valid saturation. Allowed values are in the range [0, 1].");

            if (saturation < 0f || saturation > 1f)
            {
                throw new ArgumentOutOfRangeException(nameof(saturation),
                    $"Value {saturation} is not a valid {nameof(saturation)}. Allowed values are in the range [0, 1].");
            }

            if (float.IsNaN(lightness))
                throw new ArgumentOutOfRangeException(nameof(lightness), "NaN is not a valid lightness. Allowed values are in the range [0, 1].");

            if (lightness < 0f || lightness > 1f)
            {
                throw new ArgumentOutOfRangeException(nameof(lightness),
                    $"Value {lightness} is not a valid {nameof(lightness)}. Allowed values are in the range [0, 1].");
            }

            if (float.IsNaN(alpha))
                throw new ArgumentOutOfRangeException(nameof(alpha), "NaN is not a valid value of alpha. Allowed values are in the range [0, 1].");

            if (alpha < 0f || alpha > 1f)
            {
                throw new ArgumentOutOfRangeException(nameof(alpha),
                    $"Value {alpha} is not a valid value of {nameof(alpha)}. Allowed values are in the range [0, 1].");
            }

            // Zero saturation gives a grey with no hue. Lightness 0.5 gives 127, because the cast
            // truncates.
            if (saturation == 0)
            {
                int gray = (int)(lightness * 255f);
                return FromRgba(red: gray, green: gray, blue: gray, alpha: (int)(255 * alpha));
            }

            // This is the usual two-point HSL construction. m2 is the upper bound and m1 the lower
            // bound of the channel values. For lightness 0.5 and saturation 1, m2 = 1 and m1 = 0.
            float m2 = (lightness <= 0.5f) ? lightness * (saturation + 1f) : lightness + saturation - lightness * saturation;
            float m1 = lightness * 2f - m2;

            // The hue is expressed in sixths of a circle, and the ±2 offsets place red and blue
            // 120 degrees from green. For hue 0 with s = 1 and l = 0.5: red h = 2 gives 255, green
            // h = 0 gives 0, and blue h = -2 wraps to 4 and gives 0. The result is pure red.
            return FromRgba(
                red: HueToRgb(m1, m2, hue * 6f + 2f),
                green: HueToRgb(m1, m2, hue * 6f),
                blue: HueToRgb(m1, m2, hue * 6f - 2f),
                alpha: (int)(255 * alpha));
        }

        /// <summary>
        /// Creates a RgbaColor object from the specified hue, whiteness and blackness components, with an
        /// alpha value of 1.
        /// </summary>
        /// <param name="hue">The hue amount, between 0 and 1.</param>
        /// <param name="whiteness">The whiteness amount, between 0 and 1.</param>
        /// <param name="blackness">The blackness amount, between 0 and 1.</param>
        /// <returns>A <see cref="RgbaColor" /> object that represents the given color.</returns>
        public static RgbaColor FromHwb(float hue, float whiteness, float blackness)
        {
            // Alpha 1 gives an alpha byte of 255.
            return FromHwb(hue, whiteness, blackness, 1);
        }

        /// <summary>
        /// Creates a RgbaColor object from the specified hue, whiteness and blackness components and the specified alpha value.
        /// </summary>
        /// <param name="hue">The hue amount, between 0 and 1.</param>
        /// <param name="whiteness">The whiteness amount, between 0 and 1.</param>
        /// <param name="blackness">The blackness amount, between 0 and 1.</param>
        /// <param name="alpha">The alpha amount, between 0 and 1.</param>
        /// <returns>A <see cref="RgbaColor" /> object that represents the given color.</returns>
        public static RgbaColor FromHwb(float hue, float whiteness, float blackness, float alpha)
        {
            // The same NaN and range rules apply as in FromHsl, since the hue is passed on to it.
            if (float.IsNaN(hue))
                throw new ArgumentOutOfRangeException(nameof(hue), "NaN is not a valid hue. Allowed values are in the range [0, 1].");

            if (hue < 0f || hue > 1f)
            {
                throw new ArgumentOutOfRangeException(nameof(hue),
                    $"Value {hue} is not a valid {nameof(hue)}. Allowed values are in the range [0, 1].");
            }

            if (float.IsNaN(whiteness))
                throw new ArgumentOutOfRangeException(nameof(whiteness), "NaN is not a valid value of whiteness. Allowed values are in the range [0, 1].");

            if (whiteness < 0f || whiteness > 1f)
            {
                throw new ArgumentOutOfRangeException(nameof(whiteness),
                    $"Value {whiteness} is not a valid value of {nameof(whiteness)}. Allowed values are in the range [0, 1].");
            }

            if (float.IsNaN(blackness))
                throw new ArgumentOutOfRangeException(nameof(blackness), "NaN is not a valid value of blackness. Allowed values are in the range [0, 1].");

            if (blackness < 0f || blackness > 1f)
            {
                throw new ArgumentOutOfRangeException(nameof(blackness), $"Value {blackness} is not a valid value of {nameof(blackness)}." +
                    " Allowed values are in the range [0, 1].");
            }

            if (float.IsNaN(alpha))
                throw new ArgumentOutOfRangeException(nameof(alpha), "NaN is not a valid value of alpha. Allowed values are in the range [0, 1].");

            if (alpha < 0f || alpha > 1f)
            {
                throw new ArgumentOutOfRangeException(nameof(alpha),
                    $"Value {alpha} is not a valid value of {nameof(alpha)}. Allowed values are in the range [0, 1].");
            }

            // The pure hue at full saturation and half lightness is the base that whiteness and
            // blackness then dilute.
            var colorHue = FromHsl(hue, 1f, 0.5f);

            // When whiteness and blackness add up to more than 1, both are scaled to sum to 1,
            // which gives a grey. For example, 0.6 and 0.6 become 0.5 and 0.5, so each channel is
            // 0.5 * 255 = 127.
            if (whiteness + blackness > 1f)
            {
                whiteness /= whiteness + blackness;
                blackness = 1f - whiteness;
            }

            // This is the share of the pure hue that remains after the white and black parts are
            // removed.
            var calc = 1f - whiteness - blackness;

            int red = (int)(colorHue.R * calc + whiteness * 255);
            int green = (int)(colorHue.G * calc + whiteness * 255);
            int blue = (int)(colorHue.B * calc + whiteness * 255);
            // The channels are clamped to 0..255 because float rounding could push a sum just past
            // a bound.
            return FromRgba(
                red: red < 0 ? 0 : red > 255 ? 255 : red,
                green: green < 0 ? 0 : green > 255 ? 255 : green,
                blue: blue < 0 ? 0 : blue > 255 ? 255 : blue,
                alpha: (int)(255 * alpha));
        }

        private static int HueToRgb(float m1, float m2, float h)
        {
            // Callers pass h in [-2, 8], so one wrap by 6 brings it into [0, 6].
            h = h < 0 ? h + 6f : (h > 6f ? h - 6f : h);

            // The function rises linearly over [0, 1), holds at m2 over [1, 3), falls over [3, 4),
            // and stays at m1 for the rest. The result is truncated toward zero.
            return (int)(255 * (
                h < 1f ? m1 + (m2 - m1) * h :
                h < 3f ? m2 :
                h < 4f ? m1 + (m2 - m1) * (4f - h) : m1));
        }

        /// <summary>
        /// Mixes two colors based on a weighted factor
        /// </summary>
        /// <param name="color1">The first color that will be mixed</param>
        /// <param name="color2">The second color that will be mixed</param>
        /// <param name="weight">Number from 0 to 1 specifying the weight of
        ///  color2 over color1. </param>
        /// <returns>The weighted mix of color1 and color2.</returns>
        /// <remarks>
        /// If the weight is 0 returns color1. If the weight is 1 return color2.
        /// If the weight is 0.5 then it returns a color equally weighted between
        /// color1 and color2.
        /// </remarks>
        public static RgbaColor Mix(RgbaColor color1, RgbaColor color2, float weight)
        {
            // The weight is scaled to a 15-bit fixed-point factor, so 0 gives color1 and 1 gives
            // color2.
            int w2 = (int)(0x8000 * weight);

            // The clamp keeps w2 within [0, 0x8000] so the products below stay inside int range.
            // It also lets a weight outside [0, 1] act as the nearest end.
            if (w2 < 0)
                w2 = 0;
            else if (w2 > 0x8000)
                w2 = 0x8000;

            int totalAlpha = color1.A * (0x8000 - w2) + color2.A * w2;
            // Two fully transparent inputs would divide by zero below. They give Transparent
            // instead, and their RGB is dropped.
            if (totalAlpha == 0)
                return Transparent;

            // Channels are averaged with alpha premultiplied, so a fully transparent side adds no
            // colour. Weights are in units of 1/32768. For opaque red mixed with opaque blue at
            // weight 0.5: w2 = 16384, totalAlpha = 255 * 32768, red = 255 * 255 * 16384 /
            // totalAlpha = 127, blue = 127, and alpha = totalAlpha >> 15 = 255. The largest
            // product is 255 * 255 * 32768 = 2,130,739,200, which still fits in an int.
            return FromRgba(
                red: (color1.R * color1.A * (0x8000 - w2) + color2.R * color2.A * w2) / totalAlpha,
                green: (color1.G * color1.A * (0x8000 - w2) + color2.G * color2.A * w2) / totalAlpha,
                blue: (color1.B * color1.A * (0x8000 - w2) + color2.B * color2.A * w2) / totalAlpha,
                alpha: totalAlpha >> 15);
        }

        /// <summary>
        /// Composits current color over a background color using alpha blending (Porter-Duff "over" operator).
        /// </summary>
        /// <param name="background">A <see cref="RgbaColor" /> color to use as the background.</param>
        /// <returns>A <see cref="RgbaColor" /> that results from compositing this color over the specified background.</returns>
        /// <remarks>
        /// <para>This method performs the standard Porter-Duff "over" operation where the current color
        /// is placed over the background color using its alpha channel as transparency information.</para>
        ///
        /// <para>Key behaviors:</para>
        /// <list type="bullet">
        ///   <item><description>If current color is fully opaque (A = 255), returns the current color unchanged</description></item>
        ///   <item><description>If background color is fully transparent (A = 0), returns the current color unchanged</description></item>
        ///   <item><description>If current color is fully transparent (A = 0), returns the background color unchanged</description></item>
        /// </list>
        ///
        /// <para>The compositing formula used is:</para>
        /// <code>
        /// alpha_result = alpha_src + alpha_dst * (1 - alpha_src)
        /// rgb_result = (rgb_src * alpha_src + rgb_dst * alpha_dst * (1 - alpha_src)) / alpha_result
        /// </code>
        /// </remarks>
        public RgbaColor Over(RgbaColor background)
        {
            var a = A;
            // A zero-alpha source adds nothing, so the background comes back as is, with its own
            // RGB.
            if (a < 1)
                return background;

            // An opaque source hides the background, and a transparent background adds nothing.
            // Both cases return this color unchanged, which also avoids dividing by zero when both
            // alphas are 0.
            if (a > 254 || background.A < 1)
                return this;

            // Both weights are scaled by 255 so integer division keeps precision. source + dest is
            // at most 255 * 255 = 65025. For a = 128 over an opaque background: source = 32640,
            // dest = 255 * 127 = 32385, alpha = 65025, and the result alpha is 65025 / 255 = 255.
            var source = a * 255;
            var dest = background.A * (255 - a);
            var alpha = source + dest;
            // Each channel is a weighted average of two values in 0..255 divided by the sum of the
            // weights, so it stays within 0..255 and the byte cast does not wrap.
            byte b = (byte)((source * B + dest * background.B) / alpha);
            byte g = (byte)((source * G + dest * background.G) / alpha);
            byte r = (byte)((source * R + dest * background.R) / alpha);
            // The named arguments here are in red, green, blue, alpha order, while the channels
            // above were computed b, g, r.
            return FromRgba(r, g, b, (byte)(alpha / 255));
        }
    }
}
