/*
 * Carries cooler data between this admin app and its API in three shapes. CoolerDTO has an ID and
 * is used for reading; the view page fills it from JSON whose names are matched without regard to
 * case. AddCoolerDTO has no ID and is used for creating, and UpdateCoolerDTO has the same fields
 * as CoolerDTO. The classes hold no logic, and every field except ID, Price and ImageUrls is a
 * string.
 */
namespace CYDAREL.Admin.Models.CoolerDTOs;

public class CoolerDTO
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Bearing_type { get; set; }
    public string Dimensions { get; set; }
    public string Dimensions_of_complete_fans { get; set; }
    public string Power_dissipation { get; set; }
    public string Rotational_speed { get; set; }
    public string Socket { get; set; }
    public string Type { get; set; }
    /// <summary>
    /// Starts as an empty list, so an instance whose ImageUrls is never set holds an empty list,
    /// not null.
    /// </summary>
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Lacks ID, so a new cooler is described without one.
/// </summary>
public class AddCoolerDTO
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Bearing_type { get; set; }
    public string Dimensions { get; set; }
    public string Dimensions_of_complete_fans { get; set; }
    public string Power_dissipation { get; set; }
    public string Rotational_speed { get; set; }
    public string Socket { get; set; }
    public string Type { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

public class UpdateCoolerDTO
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Bearing_type { get; set; }
    public string Dimensions { get; set; }
    public string Dimensions_of_complete_fans { get; set; }
    public string Power_dissipation { get; set; }
    public string Rotational_speed { get; set; }
    public string Socket { get; set; }
    public string Type { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}
