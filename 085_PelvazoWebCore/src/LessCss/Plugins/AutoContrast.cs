/*
 * Implements the LESS function autoContrast(colour, amount). It converts the dotless colour to
 * System.Drawing.Color, applies the Contrast extension with the amount clamped to -100..100, and
 * converts the result back. A first argument that is not a colour yields an empty escaped string
 * instead of an error.
 */
using System;
using System.Linq;
using dotless.Core.Parser.Functions;
using dotless.Core.Parser.Infrastructure;
using dotless.Core.Parser.Infrastructure.Nodes;
using dotless.Core.Parser.Tree;
using dotless.Core.Utils;
using Pelvazo.Colors;

namespace Pelvazo.Web.Core.LessCss.Plugins;

public class AutoContrast : Function
{
    protected override Node Evaluate(Env env)
    {
        Guard.ExpectNumArguments(2, Arguments.Count(), this, Location);
        Guard.ExpectNode<Node>(Arguments[0], this, Arguments[0].Location);
        Guard.ExpectNode<Number>(Arguments[1], this, Arguments[1].Location);

        // Any node passes the guard, so a keyword or other non-colour first argument produces
        // empty output rather than failing.
        if (Arguments[0] is not Color color)
            return new Quoted(string.Empty, true);

        var amount = ((Number)Arguments[1]).Value;

        return Contrast(color, (float)amount);
    }

    private static Color Contrast(Color lessColor, float amount)
    {
        // An amount of 150 is constrained to 100, and -130 to -100, before Contrast sees it.
        var contrastedColor = ColorFromLessColor(lessColor).Contrast(Constrain(amount, -100f, 100f));
        return LessColorFromColor(contrastedColor);
    }

    /// <summary>
    /// Alpha returns to the 0 to 1 scale, so 128 becomes about 0.502.
    /// </summary>
    private static Color LessColorFromColor(System.Drawing.Color contrastedColor) =>
        new(contrastedColor.R, contrastedColor.G, contrastedColor.B, contrastedColor.A / 255.0);

    /// <summary>
    /// Colour channels are truncated to int, alpha is scaled from 0 to 1 up to 0 to 255, and
    /// System.Drawing throws if any channel falls outside 0 to 255.
    /// </summary>
    private static System.Drawing.Color ColorFromLessColor(Color lessColor) =>
        System.Drawing.Color.FromArgb((int)Math.Round(lessColor.Alpha * 255),
                                      (int)lessColor.R,
                                      (int)lessColor.G,
                                      (int)lessColor.B);

    private static float Constrain(float input, float min, float max) =>
        Math.Min(Math.Max(input, min), max);
}
