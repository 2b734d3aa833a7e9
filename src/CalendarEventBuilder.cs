/*
 * Builds a calendar event fluently: each setter stores one value and returns the same instance, so
 * calls chain. Several setters are aliases that write the same field, such as AddDescription,
 * WithDescriptionText and SetDescription, so the last call wins. Times are kept as milliseconds
 * since the epoch. InsertEvent, Create and BuildAndShow end a chain and each runs
 * AGUtils.IsNotAndroidCheck.
 */
using System;
using BravoMex.AndroidGoodies;
using BravoMex.AndroidGoodies.Internal;
using JetBrains.Annotations;

internal class CalendarEventBuilder
{
    private readonly string _title;
    /// <summary>
    /// Readonly, so no builder method can change the begin time.
    /// </summary>
    private readonly long _beginTime;
    /// <summary>
    /// Holds milliseconds since the epoch, as returned by CommonUtils.ToMillisSinceEpoch.
    /// </summary>
    private long _endTime;
    private bool _isAllDay;
    private string _location;
    private string _description;
    /// <summary>
    /// Holds a single comma-joined string rather than an array.
    /// </summary>
    private string _emails;
    private string _rrule;
    /// <summary>
    /// Enum fields start at their zero-valued member until a setter runs.
    /// </summary>
    private AGCalendar.EventAvailability _availability;
    private AGCalendar.EventAccessLevel _accessLevel;

    [PublicAPI]
    public CalendarEventBuilder AddDescription(string description)
    {
        _description = description;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder WithDescriptionText(string description)
    {
        _description = description;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder SetLocation(string location)
    {
        _location = location;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder WithAvailability(AGCalendar.EventAvailability availability)
    {
        _availability = availability;
        return this;
    }

    /// <summary>
    /// Returns void, so the chain has to end here.
    /// </summary>
    [PublicAPI]
    public void InsertEvent()
    {
        AGUtils.IsNotAndroidCheck();
    }

    [PublicAPI]
    public CalendarEventBuilder AddAllDay(bool allDay)
    {
        _isAllDay = allDay;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder AddAccessLevel(AGCalendar.EventAccessLevel accessLevel)
    {
        _accessLevel = accessLevel;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder SetAvailability(AGCalendar.EventAvailability availability)
    {
        _availability = availability;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder SetAccessLevel(AGCalendar.EventAccessLevel accessLevel)
    {
        _accessLevel = accessLevel;
        return this;
    }

    /// <summary>
    /// AddEndTime and SetEndTime are interchangeable, and whichever runs last decides _endTime.
    /// </summary>
    [PublicAPI]
    public CalendarEventBuilder AddEndTime(DateTime endTime)
    {
        _endTime = CommonUtils.ToMillisSinceEpoch(endTime);
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder SetEndTime(DateTime endTime)
    {
        _endTime = CommonUtils.ToMillisSinceEpoch(endTime);
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder SetIsAllDay(bool allDay)
    {
        _isAllDay = allDay;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder WithLocation(string location)
    {
        _location = location;
        return this;
    }

    /// <summary>
    /// string.Join throws ArgumentNullException when emails is null, and null elements become empty
    /// entries. For example, {"a","b"} gives "a,b", and an empty array gives an empty string.
    /// </summary>
    [PublicAPI]
    public CalendarEventBuilder AddEmails(string[] emails)
    {
        _emails = string.Join(",", emails);
        return this;
    }

    /// <summary>
    /// The rule string is stored exactly as given, with no parsing or validation.
    /// </summary>
    [PublicAPI]
    public CalendarEventBuilder WithRecurrenceRule(string rrule)
    {
        _rrule = rrule;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder SetEmails(string[] emails)
    {
        _emails = string.Join(",", emails);
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder SetRRule(string rrule)
    {
        _rrule = rrule;
        return this;
    }

    [PublicAPI]
    public CalendarEventBuilder SetDescription(string description)
    {
        _description = description;
        return this;
    }

    [PublicAPI]
    public void Create()
    {
        AGUtils.IsNotAndroidCheck();
    }

    [PublicAPI]
    public CalendarEventBuilder WithAccess(AGCalendar.EventAccessLevel accessLevel)
    {
        _accessLevel = accessLevel;
        return this;
    }

    [PublicAPI]
    public void BuildAndShow()
    {
        AGUtils.IsNotAndroidCheck();
    }

    [PublicAPI]
    public CalendarEventBuilder WithAvailabilityValue(AGCalendar.EventAvailability availability)
    {
        _availability = availability;
        return this;
    }
}
