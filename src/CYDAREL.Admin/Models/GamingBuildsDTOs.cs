/*
 * Holds gaming build data in two shapes: GamingBuildsDTO has an ID and AddGamingBuildsDTO does
 * not. The add page writes its text fields straight into AddGamingBuildsDTO and posts it as JSON.
 * Each part of the build, from CPU to SSD, is a free-text string.
 */
namespace CYDAREL.Admin.Models.GamingBuildsDTOs;

public class GamingBuildsDTO
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string CPU { get; set; }
    public string Case { get; set; }
    public string Cooler { get; set; }
    public string GPU { get; set; }
    public string HDD { get; set; }
    public string MotherBoard { get; set; }
    public string PSU { get; set; }
    public string RAM { get; set; }
    public string SSD { get; set; }
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}

public class AddGamingBuildsDTO
{
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string CPU { get; set; }
    public string Case { get; set; }
    public string Cooler { get; set; }
    public string GPU { get; set; }
    public string HDD { get; set; }
    public string MotherBoard { get; set; }
    public string PSU { get; set; }
    public string RAM { get; set; }
    public string SSD { get; set; }
    /// <summary>
    /// Starts empty and is replaced by the URLs that an upload returns; Save sends it either way.
    /// </summary>
    public List<string> ImageUrls { get; set; } = new();
    public string Description { get; set; }
}
