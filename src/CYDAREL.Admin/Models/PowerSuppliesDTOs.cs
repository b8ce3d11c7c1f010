/*
 * Holds power supply data in three shapes: PowerSuppliesDto with Id and images,
 * AddPowerSuppliesDto without Id, and UpdatePowerSuppliesDto with Id. Only the first has
 * ImageUrls. Power, Certificate and the other specifications are strings.
 */
namespace CYDAREL.Admin.Models.PowerSuppliesDTOs;

public class PowerSuppliesDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Certificate { get; set; }
    public string Dimensions { get; set; }
    public string Form_factor { get; set; }
    public string Power { get; set; }
    public string Security_technologies { get; set; }
    /// <summary>
    /// An empty list by default, so it is not null unless something sets it to null.
    /// </summary>
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Lacks both Id and ImageUrls.
/// </summary>
public class AddPowerSuppliesDto
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Certificate { get; set; }
    public string Dimensions { get; set; }
    public string Form_factor { get; set; }
    public string Power { get; set; }
    public string Security_technologies { get; set; }
    public string Description { get; set; }
}

/// <summary>
/// Repeats every PowerSuppliesDto field except ImageUrls.
/// </summary>
public class UpdatePowerSuppliesDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Certificate { get; set; }
    public string Dimensions { get; set; }
    public string Form_factor { get; set; }
    public string Power { get; set; }
    public string Security_technologies { get; set; }
    public string Description { get; set; }
}
