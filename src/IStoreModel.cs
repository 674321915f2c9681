using System.Collections.Generic;

/// <summary>
/// The supplies sold before a level, by id.
/// </summary>
public interface IStoreModel : IBaseModel
{
    int MAX_SUPPLY_COUNT { get; }

    List<SupplyInfo> SUPPLY_INFO_LIST { get; }

    SupplyInfo GetSupplyById(string id);
}
