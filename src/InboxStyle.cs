/// <summary>
/// Passes inbox-style notification settings to a wrapped Java style object held in the public
/// JavaObject field. AddLine and ApplyLine both send one string under "addLine", while the title
/// and summary setters send one string under their own Java names. Every method returns this, so
/// lines and titles can be chained in any order.
/// </summary>
internal class InboxStyle
{
    public UnityEngine.AndroidJavaObject JavaObject;

    [JetBrains.Annotations.PublicAPIAttribute]
    public InboxStyle AddLine(System.String line)
    {
        // This class keeps no list or count of lines, so calling it n times makes n separate
        // "addLine" calls, each with one string.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "addLine",
            new System.Object[] { line });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public InboxStyle SetBigContentTitle(System.String title)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setBigContentTitle",
            new System.Object[] { title });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public InboxStyle ApplyBigContentTitle(System.String title)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setBigContentTitle",
            new System.Object[] { title });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public InboxStyle ApplyLine(System.String line)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "addLine",
            new System.Object[] { line });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public InboxStyle SetSummaryText(System.String text)
    {
        // Follows the same pattern as the title setter, under the "setSummaryText" name.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSummaryText",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public InboxStyle ApplySummaryText(System.String text)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSummaryText",
            new System.Object[] { text });
        return this;
    }
}
