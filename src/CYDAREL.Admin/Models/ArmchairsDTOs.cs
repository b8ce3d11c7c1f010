/*
 * Plain data holder for an armchair, with an ID, name, brand, price and description and no
 * behavior.
 */
namespace CYDAREL.Admin.Models.ArmchairsDTOs;

public class ArmchairsDTO
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string BrandName { get; set; }
    public double Price { get; set; }
    public string Description { get; set; }
}
