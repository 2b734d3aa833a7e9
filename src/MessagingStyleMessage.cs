/// <summary>
/// Reads fields of a wrapped Java message object held in the public JavaObject field. Text and
/// sender come back as strings through CallStr, and the timestamp comes back as Int64 through
/// CallLong; each read goes to the Java object at call time, with nothing cached. Several readers
/// share one call each: text via GetText, ReadText and ReadMessageText, sender via GetSender,
/// ReadSender and ReadSenderName, and timestamp via GetTimestamp and ReadTimestamp.
/// </summary>
internal class MessagingStyleMessage
{
    public UnityEngine.AndroidJavaObject JavaObject;

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String GetText()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getText");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String GetSender()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getSender");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.Int64 GetTimestamp()
    {
        // CallLong keeps the full 64-bit value, matching the Int64 timestamp that the
        // MessagingStyle add methods send.
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallLong(
            this.JavaObject,
            "getTimestamp");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String ReadSender()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getSender");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String ReadText()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getText");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.Int64 ReadTimestamp()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallLong(
            this.JavaObject,
            "getTimestamp");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String ReadSenderName()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getSender");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String ReadMessageText()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getText");
    }
}
