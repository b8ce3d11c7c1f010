/*
 * Holds mouse pad data in three shapes. MousePadsDTO has an ID and images and is used for reading.
 * AddMousePadsDTO and UpdateMousePadsDTO carry no ImageUrls, and of those two only the update
 * shape keeps the ID.
 */
namespace CYDAREL.Admin.Models.MousePadDTOs;

public class MousePadsDTO
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Dimensions { get; set; }
    public string Material { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

public class AddMousePadsDTO
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Dimensions { get; set; }
    public string Material { get; set; }
    public string Description { get; set; }
}

/// <summary>
/// Has the same fields as MousePadsDTO except ImageUrls, so an update built from it has no image
/// list.
/// </summary>
public class UpdateMousePadsDTO
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Dimensions { get; set; }
    public string Material { get; set; }
    public string Description { get; set; }
}
