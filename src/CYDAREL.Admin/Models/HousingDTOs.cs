/*
 * Holds housing data in three shapes: HousingDto with Id for reading, AddHousingDto for creating,
 * and UpdateHousingDto, which repeats every HousingDto field. Id is spelled with a lowercase d
 * here, unlike the ID used in some other model files. Built_in_fans is the only flag; every other
 * specification is a string.
 */
namespace CYDAREL.Admin.Models.HousingDTOs;

public class HousingDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    /// <summary>
    /// Defaults to false when never set.
    /// </summary>
    public bool Built_in_fans { get; set; }
    public string Case_color { get; set; }
    public string Connectors_on_the_front_panel { get; set; }
    public string Dimensions { get; set; }
    public string Maximum_cooler_height { get; set; }
    public string Maximum_video_card_length { get; set; }
    public string Motherboard_form_factor { get; set; }
    public string Possibility_of_installing_liquid_cooling { get; set; }
    public string Size { get; set; }
    public string Spaces_for_additional_coolers { get; set; }
    /// <summary>
    /// Empty by default rather than null.
    /// </summary>
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

/// <summary>
/// Has no Id and, unlike the other two classes, no ImageUrls, so image URLs cannot travel in it.
/// </summary>
public class AddHousingDto
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public bool Built_in_fans { get; set; }
    public string Case_color { get; set; }
    public string Connectors_on_the_front_panel { get; set; }
    public string Dimensions { get; set; }
    public string Maximum_cooler_height { get; set; }
    public string Maximum_video_card_length { get; set; }
    public string Motherboard_form_factor { get; set; }
    public string Possibility_of_installing_liquid_cooling { get; set; }
    public string Size { get; set; }
    public string Spaces_for_additional_coolers { get; set; }
    public string Description { get; set; }
}

/// <summary>
/// Has the same members as HousingDto, Id included, so an update can carry the whole record, images
/// and all.
/// </summary>
public class UpdateHousingDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public bool Built_in_fans { get; set; }
    public string Case_color { get; set; }
    public string Connectors_on_the_front_panel { get; set; }
    public string Dimensions { get; set; }
    public string Maximum_cooler_height { get; set; }
    public string Maximum_video_card_length { get; set; }
    public string Motherboard_form_factor { get; set; }
    public string Possibility_of_installing_liquid_cooling { get; set; }
    public string Size { get; set; }
    public string Spaces_for_additional_coolers { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}
