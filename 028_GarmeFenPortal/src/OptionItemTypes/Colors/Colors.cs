/*
 * Declares empty public classes; unlike the internal classes elsewhere under OptionItemTypes, code
 * outside this assembly can refer to them.
 */
namespace GarmeFen.Portal.OptionItemTypes.Colors;

public class InnerBackground;

public class OuterBackground;

public class BestCase;

public class WorstCase;

public class ActualIndicator;

public class PreviousIndicator;

public class TargetIndicator;

public class TickMarks;

public class AdditionalIndicator;

public class Label;

public class NumericInnerBackground;

public class NumericOuterBackground;

public class Digit;
