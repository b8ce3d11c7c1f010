/*
 * Holds headphone data in two shapes: HeadphonesDTO has an ID, and AddHeadphonesDTO has the same
 * fields minus the ID. Every specification, weight and impedance included, is a string, so its
 * units and format are whatever the text says. Only ID and Price are numbers.
 */
namespace CYDAREL.Admin.Models.HeadphonesDTOs;

public class HeadphonesDTO
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Backlight { get; set; }
    public string Connection_or_connectors { get; set; }
    public string Headphone_frequency_range { get; set; }
    public string Headphone_impedance { get; set; }
    public string Headphone_sensitivity { get; set; }
    public string Headphone_type { get; set; }
    public string Microphone_frequency_range { get; set; }
    public string Operating_mode { get; set; }
    public string Sound_card { get; set; }
    public string Sound_type { get; set; }
    public string Weight { get; set; }
    public string Wire_length { get; set; }
    /// <summary>
    /// Is set to an empty list in both classes, so it is null only if a caller or a deserializer
    /// sets it to null.
    /// </summary>
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Adds no field of its own; it matches HeadphonesDTO without the ID.
/// </summary>
public class AddHeadphonesDTO
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Backlight { get; set; }
    public string Connection_or_connectors { get; set; }
    public string Headphone_frequency_range { get; set; }
    public string Headphone_impedance { get; set; }
    public string Headphone_sensitivity { get; set; }
    public string Headphone_type { get; set; }
    public string Microphone_frequency_range { get; set; }
    public string Operating_mode { get; set; }
    public string Sound_card { get; set; }
    public string Sound_type { get; set; }
    public string Weight { get; set; }
    public string Wire_length { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}
