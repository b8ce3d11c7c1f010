/*
 * Holds laptop data in three shapes: LaptopDto for reading, AddLaptopDto for creating, and
 * UpdateLaptopDto, which repeats every LaptopDto field including Id and ImageUrls. All
 * specifications, RAM and Storage among them, are strings, so no unit or format is enforced here.
 */
namespace CYDAREL.Admin.Models.LaptopDTOs;

public class LaptopDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Extra { get; set; }
    public string Processor { get; set; }
    public string RAM { get; set; }
    public string RTX_or_AMD { get; set; }
    public string Screen { get; set; }
    public string Storage { get; set; }
    public string Video_card { get; set; }
    public string Wi_Fi { get; set; }
    /// <summary>
    /// Starts as an empty list, so reading it before it is set gives no null.
    /// </summary>
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Has neither Id nor ImageUrls; images can travel only in the other two shapes.
/// </summary>
public class AddLaptopDto
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Extra { get; set; }
    public string Processor { get; set; }
    public string RAM { get; set; }
    public string RTX_or_AMD { get; set; }
    public string Screen { get; set; }
    public string Storage { get; set; }
    public string Video_card { get; set; }
    public string Wi_Fi { get; set; }
    public string Description { get; set; }
}

public class UpdateLaptopDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Extra { get; set; }
    public string Processor { get; set; }
    public string RAM { get; set; }
    public string RTX_or_AMD { get; set; }
    public string Screen { get; set; }
    public string Storage { get; set; }
    public string Video_card { get; set; }
    public string Wi_Fi { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}
