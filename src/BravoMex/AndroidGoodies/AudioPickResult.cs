/*
 * Holds the details of one picked audio file, read from a JSON string by FromJson, which sets all
 * five properties. The setters are private, so only code in this class can change the values. The
 * Get, Read and Peek methods and ToString return those same values.
 */
namespace BravoMex.AndroidGoodies {
  using System;
  using System.Collections.Generic;
  using Internal;
  
  public class AudioPickResult 
  {
    public string OriginalPath { get; private set; }

    public string DisplayName { get; private set; }

    public int Size { get; private set; }

    public string MimeType { get; private set; }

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

    public string PeekDisplayName() {
      return DisplayName;
    }

    public int GetSize() {
      return Size;
    }

    public string GetMimeType() {
      return MimeType;
    }

    public DateTime GetCreatedAt() {
      return CreatedAt;
    }

    public DateTime ReadCreatedAt() {
      return CreatedAt;
    }

    public static AudioPickResult FromJson(string json) {
      var pickResult = new AudioPickResult();
      // The as cast leaves serialized null when the JSON root is not an object.
      var serialized = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
      pickResult.OriginalPath = serialized.GetStr("originalPath");
      pickResult.DisplayName = serialized.GetStr("displayName");
      pickResult.MimeType = serialized.GetStr("mimeType");
      // createdAt is optional here; when the key is absent, the local time at parsing is used
      // instead.
      pickResult.CreatedAt = serialized.ContainsKey("createdAt")
          ? CommonUtils.DateTimeFromMillisSinceEpoch((long) serialized["createdAt"])
          : DateTime.Now;
      // Unboxes to long first, because the parsed number is expected boxed as a long and a boxed
      // long cannot be unboxed straight to int. A missing size key makes the indexer throw
      // KeyNotFoundException.
      pickResult.Size = (int) (long) serialized["size"];
      return pickResult;
    }

    public override string ToString() {
      return String.Format(
          "[AudioPickResult: OriginalPath={0}, DisplayName={1}, Size={2}, MimeType={3}, CreatedAt={4}]",
          OriginalPath, DisplayName, Size, MimeType, CreatedAt);
    }
  }
}
