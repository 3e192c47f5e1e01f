/*
 * Pairs a display text with an integer value, both fixed once constructed.
 */
namespace ObmeDor.UI.Models;

public class LabeledIntOption(string text, int value)
{
    public string Text { get; private set; } = text;
    public int Value { get; private set; } = value;
}
