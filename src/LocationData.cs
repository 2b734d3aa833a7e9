/*
 * Holds one location fix. Latitude, longitude, accuracy and timestamp are readonly, while speed,
 * bearing, altitude and the mock flag can be changed, each next to a has-flag. Every value has
 * several accessors (a property plus Get/Set methods) that all touch the same field. The two
 * distance methods both delegate to AGGPS.DistanceBetween.
 */
using System;
using BravoMex.AndroidGoodies;
using JetBrains.Annotations;

internal sealed class LocationData
{
    /// <summary>
    /// Because these fields are readonly, only a constructor or initializer can set them, and every
    /// getter for them returns the stored value as is.
    /// </summary>
    private readonly double latitude;
    private readonly double longitude;
    private readonly bool hasAccuracy;
    private readonly float accuracy;
    private readonly long timestamp;

    /// <summary>
    /// Each has-flag is stored apart from its value, so setting Speed, Bearing or Altitude leaves
    /// the matching flag unchanged. Readers should check the flag before trusting the value.
    /// </summary>
    private bool hasSpeed;
    private float speed;
    private bool hasBearing;
    private float bearing;
    private bool hasAltitude;
    private double altitude;
    private bool isFromMockProvider;

    /// <summary>
    /// HasAltitude, SetAltitudeFlag, GetAltitudeFlag and GetAltitudeFlagValue all read or write
    /// hasAltitude.
    /// </summary>
    public bool HasAltitude
    {
        get { return hasAltitude; }
        set { hasAltitude = value; }
    }

    [PublicAPI]
    public float DistanceTo(AGGPS.Location destination)
    {
        // This one-element array acts as the output slot, so it must have at least one element for
        // the write to succeed.
        var results = new float[1];
        AGGPS.DistanceBetween(Latitude, Longitude, destination.Latitude, destination.Longitude, results);
        return results[0];
    }

    /// <summary>
    /// HasAccuracy only reports the flag. Accuracy returns the stored number whatever the flag
    /// says.
    /// </summary>
    public bool HasAccuracy => hasAccuracy;

    public void SetSpeedFlag(bool value)
    {
        hasSpeed = value;
    }

    public double Latitude => latitude;

    public float Accuracy => accuracy;

    public double GetLatitude()
    {
        return latitude;
    }

    public bool HasBearing
    {
        get { return hasBearing; }
        set { hasBearing = value; }
    }

    public void SetAltitudeFlag(bool value)
    {
        hasAltitude = value;
    }

    public bool GetSpeedFlag()
    {
        return hasSpeed;
    }

    public double GetAltitude()
    {
        return altitude;
    }

    public float GetBearing()
    {
        return bearing;
    }

    public float GetAccuracy()
    {
        return accuracy;
    }

    /// <summary>
    /// HasSpeed shares hasSpeed with SetSpeedFlag and GetSpeedFlag.
    /// </summary>
    public bool HasSpeed
    {
        get { return hasSpeed; }
        set { hasSpeed = value; }
    }

    /// <summary>
    /// This property, SetMockFlag, GetMockFlag and GetMockFlagValue all use the same field.
    /// </summary>
    public bool IsFromMockProvider
    {
        get { return isFromMockProvider; }
        set { isFromMockProvider = value; }
    }

    public float Bearing
    {
        get { return bearing; }
        set { this.bearing = value; }
    }

    public void SetAltitude(double value)
    {
        altitude = value;
    }

    public bool GetAccuracyFlag()
    {
        return hasAccuracy;
    }

    public double GetLongitude()
    {
        return longitude;
    }

    public void SetBearingFlag(bool value)
    {
        hasBearing = value;
    }

    public void SetBearing(float value)
    {
        bearing = value;
    }

    public bool GetBearingFlag()
    {
        return hasBearing;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public bool GetBearingFlagValue()
    {
        return hasBearing;
    }

    /// <summary>
    /// The Altitude property, SetAltitude, SetAltitudeValue, GetAltitude and GetAltitudeCopy all
    /// share one field.
    /// </summary>
    public double Altitude
    {
        get { return altitude; }
        set { this.altitude = value; }
    }

    [PublicAPI]
    public float MeasureDistanceTo(AGGPS.Location destination)
    {
        var results = new float[1];
        AGGPS.DistanceBetween(Latitude, Longitude, destination.Latitude, destination.Longitude, results);
        return results[0];
    }

    public double Longitude => longitude;

    public long Timestamp => timestamp;

    /// <summary>
    /// The timestamp has no setter anywhere, so it cannot change after construction.
    /// </summary>
    public long GetTimestamp()
    {
        return timestamp;
    }

    /// <summary>
    /// The Speed property, SetSpeed and GetSpeed all share the speed field.
    /// </summary>
    public float Speed
    {
        get { return speed; }
        set { this.speed = value; }
    }

    public bool GetMockFlag()
    {
        return isFromMockProvider;
    }

    public void SetSpeed(float value)
    {
        speed = value;
    }

    public void SetMockFlag(bool value)
    {
        isFromMockProvider = value;
    }

    public float GetAccuracyValue()
    {
        return accuracy;
    }

    public bool GetAltitudeFlagValue()
    {
        return hasAltitude;
    }

    public float GetBearingValue()
    {
        return bearing;
    }

    public bool GetMockFlagValue()
    {
        return isFromMockProvider;
    }

    public void SetAltitudeValue(double value)
    {
        altitude = value;
    }

    public bool GetAccuracyFlagValue()
    {
        return hasAccuracy;
    }

    public bool GetBearingFlagCopy()
    {
        return hasBearing;
    }

    public long GetTimestampValue()
    {
        return timestamp;
    }

    public bool GetAltitudeFlag()
    {
        return hasAltitude;
    }

    public double GetLatitudeValue()
    {
        return latitude;
    }

    public double GetAltitudeCopy()
    {
        return altitude;
    }

    public override string ToString() {
    // Placeholders {0} to {11} map in order to the twelve arguments below. Adding a field means
    // changing both this string and the argument list. Numbers are formatted with the current
    // culture.
    String format = "[Location: Latitude={0}, Longitude={1}, HasAccuracy={2}, Accuracy={3}, Timestamp={4}, " +
                "HasSpeed={5}, Speed={6}, HasBearing={7}, Bearing={8}, HasAltitude={9}, Altitude={10}, IsFromMockProvider={11}]";
        return string.Format(format, Latitude, Longitude, HasAccuracy, Accuracy, Timestamp,
                             HasSpeed, Speed, HasBearing, Bearing, HasAltitude, Altitude, IsFromMockProvider);
    }
}
