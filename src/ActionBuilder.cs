/// <summary>
/// Wraps one Java builder object and passes settings to it, so a notification action can be
/// configured in a chain and then turned into an Action wrapper. The object sits in one field that
/// the JavaObject property, SetJavaObject, GetJavaObject and GetBuilderObject all read or write.
/// Every setter reads that field at call time, so it acts on whatever object is assigned when the
/// call runs. Setters return this for chaining, and Build and BuildAction wrap what CallAJO returns
/// for "build" in a new Action.
/// </summary>
internal class ActionBuilder
{
    private UnityEngine.AndroidJavaObject javaObject;

    public UnityEngine.AndroidJavaObject JavaObject
    {
        get
        {
            return this.javaObject;
        }

        set
        {
            this.javaObject = value;
        }
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public ActionBuilder SetSemanticAction(
        BravoMex.AndroidGoodies.Notification.Action.SemanticAction semanticAction)
    {
        // The enum is cast to Int32 so the argument array carries its numeric value rather than a
        // C# enum value; WithSemanticAction and ApplySemanticAction send this same call.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSemanticAction",
            new System.Object[] { (System.Int32)semanticAction });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public ActionBuilder SetAllowGeneratedReplies(System.Boolean allowGeneratedReplies)
    {
        // The result of CallAJO is discarded and the builder keeps working on the same wrapped
        // object; WithGeneratedReplies and ApplyGeneratedReplies make the identical call.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setAllowGeneratedReplies",
            new System.Object[] { allowGeneratedReplies });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BravoMex.AndroidGoodies.Notification.Action Build()
    {
        // Each call makes its own "build" request and wraps the result in a new Action, even if
        // Build has already run; BuildAction does exactly the same.
        return new BravoMex.AndroidGoodies.Notification.Action(
            BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(this.JavaObject, "build"));
    }

    public void SetJavaObject(UnityEngine.AndroidJavaObject value)
    {
        this.javaObject = value;
    }

    public UnityEngine.AndroidJavaObject GetJavaObject()
    {
        return this.javaObject;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public ActionBuilder WithGeneratedReplies(System.Boolean allowGeneratedReplies)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setAllowGeneratedReplies",
            new System.Object[] { allowGeneratedReplies });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public ActionBuilder WithSemanticAction(
        BravoMex.AndroidGoodies.Notification.Action.SemanticAction semanticAction)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSemanticAction",
            new System.Object[] { (System.Int32)semanticAction });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BravoMex.AndroidGoodies.Notification.Action BuildAction()
    {
        return new BravoMex.AndroidGoodies.Notification.Action(
            BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(this.JavaObject, "build"));
    }

    /// <summary>
    /// Returns the same field reference as GetJavaObject and the JavaObject getter.
    /// </summary>
    public UnityEngine.AndroidJavaObject GetBuilderObject()
    {
        return this.javaObject;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public ActionBuilder ApplySemanticAction(
        BravoMex.AndroidGoodies.Notification.Action.SemanticAction semanticAction)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSemanticAction",
            new System.Object[] { (System.Int32)semanticAction });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public ActionBuilder ApplyGeneratedReplies(System.Boolean allowGeneratedReplies)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setAllowGeneratedReplies",
            new System.Object[] { allowGeneratedReplies });
        return this;
    }
}
