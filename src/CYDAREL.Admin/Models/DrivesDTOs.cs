/*
 * Holds drive data in two shapes: DrivesDTO has an ID and AddDrivesDTO does not. The add page
 * fills AddDrivesDTO and posts it as JSON, with its C# property names, such as Drive_type, used as
 * keys.
 */
namespace CYDAREL.Admin.Models.DrivesDTOs;

public class DrivesDTO
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Drive_type { get; set; }
    public string Interface { get; set; }
    public string Reading_speed { get; set; }
    public string Volume { get; set; }
    public string Write_type { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

public class AddDrivesDTO
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Drive_type { get; set; }
    public string Interface { get; set; }
    public string Reading_speed { get; set; }
    public string Volume { get; set; }
    public string Write_type { get; set; }
    /// <summary>
    /// Stays an empty list until an upload on the add page replaces it with the returned URLs.
    /// </summary>
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}
