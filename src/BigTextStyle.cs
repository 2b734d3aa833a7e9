/// <summary>
/// Passes expanded-text notification settings to a wrapped Java style object held in the public
/// JavaObject field, using whatever that field holds when each call runs. Each method sends one
/// string under a fixed Java method name and returns this for chaining. The Apply methods and
/// AppendBigText repeat the calls of BigText, SetBigContentTitle and SetSummaryText.
/// </summary>
internal class BigTextStyle
{
    public UnityEngine.AndroidJavaObject JavaObject;

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigTextStyle BigText(System.String text)
    {
        // Sends the whole text in one "bigText" call; nothing is collected or kept on the C# side.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "bigText",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigTextStyle SetBigContentTitle(System.String text)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setBigContentTitle",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigTextStyle ApplyBigText(System.String text)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "bigText",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigTextStyle SetSummaryText(System.String text)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSummaryText",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigTextStyle ApplyBigContentTitle(System.String text)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setBigContentTitle",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigTextStyle ApplySummaryText(System.String text)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSummaryText",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigTextStyle AppendBigText(System.String text)
    {
        // Makes the same single-string "bigText" call as BigText; this class keeps no earlier text
        // and joins nothing to it.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "bigText",
            new System.Object[] { text });
        return this;
    }
}
