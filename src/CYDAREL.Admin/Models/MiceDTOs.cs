/*
 * Holds mouse data in two shapes: MiceDto has Id and images, and AddMiceDto has neither. Backlight
 * and Internal_memory are flags. Weights, resolution, polling rate and the other specifications
 * are kept as plain text.
 */
namespace CYDAREL.Admin.Models.MiceDTOs;

public class MiceDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Acceleration_max_acceleration { get; set; }
    /// <summary>
    /// Defaults to false when never set, and Internal_memory behaves the same way.
    /// </summary>
    public bool Backlight { get; set; }
    public string Dimensions { get; set; }
    public bool Internal_memory { get; set; }
    public string Maximum_resolution_DPI_or_CPI { get; set; }
    public string Number_of_buttons { get; set; }
    public string Operating_mode { get; set; }
    public string Polling_rate { get; set; }
    public string Sensor_type { get; set; }
    public string Weight_with_cable { get; set; }
    public string Weight_without_cable { get; set; }
    public string Wire_length { get; set; }
    public string Wire_type { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Lists the same specifications as MiceDto but has no Id or ImageUrls, so image URLs cannot be
/// sent with it.
/// </summary>
public class AddMiceDto
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Acceleration_max_acceleration { get; set; }
    public bool Backlight { get; set; }
    public string Dimensions { get; set; }
    public bool Internal_memory { get; set; }
    public string Maximum_resolution_DPI_or_CPI { get; set; }
    public string Number_of_buttons { get; set; }
    public string Operating_mode { get; set; }
    public string Polling_rate { get; set; }
    public string Sensor_type { get; set; }
    public string Weight_with_cable { get; set; }
    public string Weight_without_cable { get; set; }
    public string Wire_length { get; set; }
    public string Wire_type { get; set; }
    public string Description { get; set; }
}
