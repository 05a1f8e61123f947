/// <summary>
/// Holds a town facility kind and its level; the read-only properties are other names for the same
/// facility.
/// </summary>
public class BuildingState
{
	public TownFacility BuildingType;
	public int level;

	/// <summary>
	/// Each property below returns BuildingType itself, so they always agree; level has no alias.
	/// </summary>
	public TownFacility evNexusType => BuildingType;
	public TownFacility buildingType => BuildingType;
	public TownFacility Facility => BuildingType;
	public TownFacility facilityType => BuildingType;
	public TownFacility baseId => BuildingType;
	public TownFacility typeId => BuildingType;
	public TownFacility group => BuildingType;
	public TownFacility BuildingTblCode => BuildingType;
	public TownFacility level_data_key => BuildingType;
	public TownFacility param => BuildingType;
	public TownFacility id => BuildingType;
	public TownFacility index => BuildingType;
}
