/*
 * Holds monitor data in two shapes: MonitorDto for reading and AddMonitorDto for creating.
 * Guarantee_period and HDR are bool flags, and the rest of the specifications are strings.
 */
namespace CYDAREL.Admin.Models.MonitorDTOs;

public class MonitorDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Adjustment { get; set; }
    public string Aspect_ratio { get; set; }
    public string Diagonal { get; set; }
    public string Frame_rate { get; set; }
    /// <summary>
    /// Defaults to false when never set, as HDR does.
    /// </summary>
    public bool Guarantee_period { get; set; }
    public bool HDR { get; set; }
    public string Interface { get; set; }
    public string Matrix_type { get; set; }
    public string Resolution_FHD { get; set; }
    /// <summary>
    /// Present only in MonitorDto; AddMonitorDto has no Response_time, so a value for it cannot be
    /// sent through the add shape.
    /// </summary>
    public string Response_time { get; set; }
    public string Screen_type { get; set; }
    public string Technologies { get; set; }
    public string VESA_Mount { get; set; }
    public string Viewing_angle { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Keeps ImageUrls, which starts as an empty list, but has no Id.
/// </summary>
public class AddMonitorDto
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Adjustment { get; set; }
    public string Aspect_ratio { get; set; }
    public string Diagonal { get; set; }
    public string Frame_rate { get; set; }
    public bool Guarantee_period { get; set; }
    public bool HDR { get; set; }
    public string Interface { get; set; }
    public string Matrix_type { get; set; }
    public string Resolution_FHD { get; set; }
    public string Screen_type { get; set; }
    public string Technologies { get; set; }
    public string VESA_Mount { get; set; }
    public string Viewing_angle { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}
