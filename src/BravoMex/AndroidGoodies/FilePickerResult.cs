/*
 * Holds the details of one file from FilePicker, read from a JSON string by FromJson. The setters
 * are private, so only code in this class can change the values. The Get, Read and Peek methods
 * return the same property values.
 */
namespace BravoMex.AndroidGoodies {
  using System;
  using System.Collections.Generic;
  using Internal;
  
  /// <summary>
  /// Information about a file returned from <see cref="FilePicker"/>
  /// </summary>
  public class FilePickerResult
  {
    public string OriginalPath { get; private set; }

    public string DisplayName { get; private set; }

    public int Size { get; private set; }

    public DateTime CreatedAt { get; private set; }

    public string GetOriginalPath() {
      return OriginalPath;
    }

    public string GetDisplayName() {
      return DisplayName;
    }

    public string ReadDisplayName() {
      return DisplayName;
    }

    public int GetSize() {
      return Size;
    }

    public DateTime GetCreatedAt() {
      return CreatedAt;
    }

    public DateTime ReadCreatedAt() {
      return CreatedAt;
    }

    public DateTime PeekCreatedAt() {
      return CreatedAt;
    }

    public static FilePickerResult FromJson(string json) {
      var pickResult = new FilePickerResult();
      // The as cast leaves serialized null when the JSON root is not an object.
      var serialized = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
      pickResult.OriginalPath = serialized.GetStr("originalPath");
      pickResult.DisplayName = serialized.GetStr("displayName");
      // Unboxes to long before narrowing to int, since a boxed long cannot be unboxed straight to
      // int. A missing size key throws KeyNotFoundException.
      pickResult.Size = (int) (long) serialized["size"];
      // Unlike AudioPickResult, createdAt is required here and has no fallback time. The indexer
      // throws KeyNotFoundException when the key is absent, and the value must be boxed as a long.
      pickResult.CreatedAt = CommonUtils.DateTimeFromMillisSinceEpoch((long) serialized["createdAt"]);
      return pickResult;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="BravoMex.AndroidGoodies.FilePickerResult"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="BravoMex.AndroidGoodies.FilePickerResult"/>.</returns>
    public override string ToString()
    {
      return String.Format(
          "[FilePickerResult: OriginalPath={0}, DisplayName={1}, Size={2}, CreatedAt={3}]",
          OriginalPath, DisplayName, Size, CreatedAt);
    }
  }
}
