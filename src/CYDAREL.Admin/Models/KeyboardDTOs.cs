/*
 * Holds keyboard data in two shapes: KeyboardDto has Id and an image list, and AddKeyboardDto has
 * neither. Cable_laying and Palm_rest are flags; the rest, Number_of_keys included, are strings.
 */
namespace CYDAREL.Admin.Models.KeyboardDTOs;

public class KeyboardDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Backlight { get; set; }
    /// <summary>
    /// Defaults to false when never set, and Palm_rest does the same.
    /// </summary>
    public bool Cable_laying { get; set; }
    public string Dimensions { get; set; }
    public string Interface { get; set; }
    public string Internal_memory { get; set; }
    public string Keyboard_type { get; set; }
    public string Number_of_keys { get; set; }
    public bool Palm_rest { get; set; }
    public string Switch_type { get; set; }
    public string Weight { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Carries no ImageUrls, so a keyboard described by it has no image URLs to send.
/// </summary>
public class AddKeyboardDto
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Backlight { get; set; }
    public bool Cable_laying { get; set; }
    public string Dimensions { get; set; }
    public string Interface { get; set; }
    public string Internal_memory { get; set; }
    public string Keyboard_type { get; set; }
    public string Number_of_keys { get; set; }
    public bool Palm_rest { get; set; }
    public string Switch_type { get; set; }
    public string Weight { get; set; }
    public string Description { get; set; }
}
