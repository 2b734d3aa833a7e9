/// <summary>
/// Passes big-picture notification settings to a wrapped Java style object held in the public
/// JavaObject field. Each call goes to whatever that field holds at the time. Image setters convert
/// a Unity Texture2D with AGUtils.Texture2DToAndroidBitmap in PNG format on every call, then send
/// the result under a fixed Java method name; text setters send the string unchanged. Each Apply
/// method repeats the call of its Set counterpart, ApplyPictureAsset repeats SetBigPicture, and
/// every setter returns this so calls can be chained.
/// </summary>
internal class BigPictureStyle
{
    public UnityEngine.AndroidJavaObject JavaObject;

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle SetBigLargeIcon(UnityEngine.Texture2D tex)
    {
        // The texture is converted again on each call, so setting the same texture twice repeats
        // the conversion; PNG is fixed here and in every other image setter.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "bigLargeIcon",
            new System.Object[]
            {
                BravoMex.AndroidGoodies.Internal.AGUtils.Texture2DToAndroidBitmap(
                    tex,
                    BravoMex.AndroidGoodies.ImageFormat.PNG),
            });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle SetBigPicture(UnityEngine.Texture2D tex)
    {
        // The conversion is the same as in SetBigLargeIcon, but the bitmap goes to the
        // "bigPicture" call, which sets the main expanded image rather than the icon.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "bigPicture",
            new System.Object[]
            {
                BravoMex.AndroidGoodies.Internal.AGUtils.Texture2DToAndroidBitmap(
                    tex,
                    BravoMex.AndroidGoodies.ImageFormat.PNG),
            });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle SetBigContentTitle(System.String title)
    {
        // The title is passed exactly as given; this method does no checking or trimming.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setBigContentTitle",
            new System.Object[] { title });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle ApplyBigContentTitle(System.String title)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setBigContentTitle",
            new System.Object[] { title });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle ApplyBigLargeIcon(UnityEngine.Texture2D tex)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "bigLargeIcon",
            new System.Object[]
            {
                BravoMex.AndroidGoodies.Internal.AGUtils.Texture2DToAndroidBitmap(
                    tex,
                    BravoMex.AndroidGoodies.ImageFormat.PNG),
            });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle ApplyBigPicture(UnityEngine.Texture2D tex)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "bigPicture",
            new System.Object[]
            {
                BravoMex.AndroidGoodies.Internal.AGUtils.Texture2DToAndroidBitmap(
                    tex,
                    BravoMex.AndroidGoodies.ImageFormat.PNG),
            });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle SetSummaryText(System.String text)
    {
        // Summary text is sent the same way as the title: one string argument under
        // "setSummaryText", and the result of CallAJO is discarded.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSummaryText",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle ApplySummaryText(System.String text)
    {
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "setSummaryText",
            new System.Object[] { text });
        return this;
    }

    [JetBrains.Annotations.PublicAPIAttribute]
    public BigPictureStyle ApplyPictureAsset(UnityEngine.Texture2D tex)
    {
        // Sends the converted texture to "bigPicture", exactly as SetBigPicture and
        // ApplyBigPicture do, so all three set the same picture.
        BravoMex.AndroidGoodies.Internal.AndroidGoodiesExtensions.CallAJO(
            this.JavaObject,
            "bigPicture",
            new System.Object[]
            {
                BravoMex.AndroidGoodies.Internal.AGUtils.Texture2DToAndroidBitmap(
                    tex,
                    BravoMex.AndroidGoodies.ImageFormat.PNG),
            });
        return this;
    }
}
