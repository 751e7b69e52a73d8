// Stand-in for the Gigasoft ProEssentials charting library (not served here): line and table annotation enumerations.
namespace Gigasoft.ProEssentials.Enums
{
    // A line annotation type may be raised by 1000 to put the line on the right axis.
    public enum LineAnnotationType { Dash }
    public enum AnnotationInFront { InFront }
    public enum LegendAnnotationType { Empty, ColorLine }
    // Value 0: left aligned.
    public enum TAJustification { CenterCenter = 1 }
    public enum TABorder { DropShadow }
    // Value 0 is the default place: the top left of the table's axis.
    public enum TALocation { LeftTop }
    public enum SGraphTALocation { Custom = 1 }
    // Value 0: the table cannot be dragged.
    public enum TAMoveable { BothHome = 1 }
}
