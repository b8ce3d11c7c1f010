/*
 * Holds gamer table data in two shapes: TablesForGamersDto for reading and
 * UpdateTablesForGamersDto for updating. Both keep Id and ImageUrls.
 */
namespace CYDAREL.Admin.Models.TablesForgamersDTOs;

public class TablesForGamersDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    /// <summary>
    /// Backlight is a string here, not a flag.
    /// </summary>
    public string Backlight { get; set; }
    public string Dimensions { get; set; }
    public string I_or_O_panel { get; set; }
    public string Max_load_up { get; set; }
    public string Table_adjustment { get; set; }
    public string Weight { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Has no Backlight field, so a backlight value cannot be changed through this shape.
/// </summary>
public class UpdateTablesForGamersDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Dimensions { get; set; }
    public string I_or_O_panel { get; set; }
    public string Max_load_up { get; set; }
    public string Table_adjustment { get; set; }
    public string Weight { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}
