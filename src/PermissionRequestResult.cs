internal class PermissionRequestResult
{
    /// <summary>
    /// Gets the permission.
    /// </summary>
    /// <value>The permission string as specified in the manifest.</value>
    public string Permission { get; private set; }

    /// <summary>
    /// Gets the status.
    /// </summary>
    /// <value>The status.</value>
    public BravoMex.AndroidGoodies.AGPermissions.PermissionStatus Status { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this request should show a rationale.
    /// </summary>
    /// <value>
    /// <c>true</c> if you need to show a UI with rationale; otherwise, <c>false</c>.
    /// </value>
    public bool ShouldShowRequestPermissionRationale { get; private set; }

    public string GetPermission()
    {
        return Permission;
    }

    public BravoMex.AndroidGoodies.AGPermissions.PermissionStatus GetStatus()
    {
        return Status;
    }

    /// <summary>
    /// Returns the same value as Status; the enum is a value type, so every getter hands back a
    /// copy.
    /// </summary>
    public BravoMex.AndroidGoodies.AGPermissions.PermissionStatus GetStatusCopy()
    {
        return Status;
    }

    public BravoMex.AndroidGoodies.AGPermissions.PermissionStatus ReadStatus()
    {
        return Status;
    }

    public bool GetShouldShowRequestPermissionRationale()
    {
        return ShouldShowRequestPermissionRationale;
    }

    public bool ReadShouldShowRequestPermissionRationale()
    {
        return ShouldShowRequestPermissionRationale;
    }

    /// <summary>
    /// Parses JSON
    /// </summary>
    public static PermissionRequestResult FromJson(System.Collections.Generic.Dictionary<string, object> serialized)
    {
        PermissionRequestResult permissionRequestResult = new PermissionRequestResult();
        permissionRequestResult.Permission = BravoMex.AndroidGoodies.Internal.JsonUtils.GetStr(serialized, "permission");
        // Indexing throws KeyNotFoundException when the key is absent, and the cast throws if the
        // value is not a JSON boolean.
        permissionRequestResult.ShouldShowRequestPermissionRationale = (System.Boolean)serialized["shouldShowRequestPermissionRationale"];
        // Integers arrive boxed as long, and unboxing needs the exact boxed type, so the value is
        // unboxed to long, narrowed to int, then cast to the enum. An int that matches no enum
        // member still converts without error.
        permissionRequestResult.Status = (BravoMex.AndroidGoodies.AGPermissions.PermissionStatus)(System.Int32)(System.Int64)serialized["result"];
        return permissionRequestResult;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="PermissionRequestResult"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="PermissionRequestResult"/>.</returns>
    public override string ToString()
    {
        return string.Format(
            "[PermissionRequestResult: Permission={0}, Status={1}, ShouldShowRequestPermissionRationale={2}]",
            Permission, Status, ShouldShowRequestPermissionRationale);
    }
}
