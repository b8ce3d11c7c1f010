/*
 * Holds RAM data in three shapes: RAMDto for reading, AddRAMDto for creating, and UpdateRAMDto.
 * RAMDto and AddRAMDto share Backlight and ImageUrls; UpdateRAMDto has neither.
 */
namespace CYDAREL.Admin.Models.RAMDTOs;

public class RAMDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    /// <summary>
    /// Defaults to false when never set.
    /// </summary>
    public bool Backlight { get; set; }
    public string Capacity { get; set; }
    public string Memory_frequency { get; set; }
    public string Technologies { get; set; }
    public string Timings { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

public class AddRAMDto
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public bool Backlight { get; set; }
    public string Capacity { get; set; }
    public string Memory_frequency { get; set; }
    public string Technologies { get; set; }
    public string Timings { get; set; }
    /// <summary>
    /// Starts empty, so an add without images holds an empty list.
    /// </summary>
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Without Backlight or ImageUrls, an update through this shape can carry only Id, name, brand,
/// price, the four text specifications and the description.
/// </summary>
public class UpdateRAMDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Capacity { get; set; }
    public string Memory_frequency { get; set; }
    public string Technologies { get; set; }
    public string Timings { get; set; }
    public string Description { get; set; }
}
