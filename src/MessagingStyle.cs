/// <summary>
/// Wraps a Java messaging-style object, held in the public JavaObject field, and passes both writes
/// and reads to it. Writers send their arguments under a fixed Java method name, discard the
/// CallAJO result and return this for chaining. Readers return strings through CallStr, or a flag
/// through CallBool, directly. Several methods make the same call under different names, such as
/// GetConversationTitle, ReadConversationTitle and ReadTitle, or AddMessage, AddMessageItem and
/// AppendMessage. A message goes in either as a prepared Message wrapper or as separate text,
/// timestamp and sender values.
/// </summary>
internal class MessagingStyle
{
    public UnityEngine.AndroidJavaObject JavaObject;

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String GetConversationTitle()
    {
        // Nothing is cached in this class: every read goes through CallStr on the wrapped object,
        // so it reflects that object's state at call time.
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getConversationTitle");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle AddMessage(
        BravoMex.AndroidGoodies.Notification.MessagingStyle.Message message)
    {
        // Only the message's AJO is put in the argument array, so the Java call receives the
        // wrapped Java object rather than the C# Message wrapper.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "addMessage",
            new System.Object[] { message.AJO });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String GetUserDisplayName()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getUserDisplayName");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.Boolean IsGroupConversation()
    {
        // CallBool returns the result as a C# Boolean; CheckGroupConversation makes the same call.
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallBool(
            this.JavaObject,
            "isGroupConversation");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle SetConversationTitle(System.String conversationTitle)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setConversationTitle",
            new System.Object[] { conversationTitle });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle SetGroupConversation(System.Boolean isGroupConversation)
    {
        // The flag is passed as a boxed Boolean in the argument array; ApplyGroupConversation
        // sends the same call.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setGroupConversation",
            new System.Object[] { isGroupConversation });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle AddTimedMessage(
        System.String text,
        System.Int64 timestamp,
        System.String sender)
    {
        // The argument order is text, timestamp, sender. The timestamp stays Int64 in the array,
        // so a value like 3000000000, which is above Int32's maximum of 2147483647, is not cut
        // down.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "addMessage",
            new System.Object[] { text, timestamp, sender });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle AddMessageItem(
        BravoMex.AndroidGoodies.Notification.MessagingStyle.Message message)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "addMessage",
            new System.Object[] { message.AJO });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String ReadConversationTitle()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getConversationTitle");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle AddMessage(
        System.String text,
        System.Int64 timestamp,
        System.String sender)
    {
        // Sends the same array and call as AddTimedMessage; the two differ only by name.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "addMessage",
            new System.Object[] { text, timestamp, sender });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String ReadUserDisplayName()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getUserDisplayName");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle ApplyGroupConversation(System.Boolean isGroupConversation)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setGroupConversation",
            new System.Object[] { isGroupConversation });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle ApplyConversationTitle(System.String conversationTitle)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setConversationTitle",
            new System.Object[] { conversationTitle });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.Boolean CheckGroupConversation()
    {
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallBool(
            this.JavaObject,
            "isGroupConversation");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String ReadTitle()
    {
        // A third name for the "getConversationTitle" read, alongside GetConversationTitle and
        // ReadConversationTitle.
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getConversationTitle");
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public MessagingStyle AppendMessage(
        BravoMex.AndroidGoodies.Notification.MessagingStyle.Message message)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "addMessage",
            new System.Object[] { message.AJO });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public System.String ReadDisplayName()
    {
        // Makes the same read as GetUserDisplayName and ReadUserDisplayName.
        return BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallStr(
            this.JavaObject,
            "getUserDisplayName");
    }
}
