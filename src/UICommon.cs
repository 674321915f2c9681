using System.Collections.Generic;

/// <summary>
/// Panel code shared by more than one mediator.
/// </summary>
public static class UICommon
{
    /// <summary>
    /// Fills the result of the run (game-over and exit panels, both shown before GameOverCmd
    /// settles the run): distance, income, the player's gold and the icons of the items collected,
    /// one per slot itemCollect1..N, the slots left over hidden.
    /// </summary>
    public static void SetGameResult(IAutoContainer ui, IGameCtxModel ctx, IPlayerModel player, IMapItemModel mapItem) {
        ui.SetValue("txtDistance", ctx.LEVEL_DISTANCE + "m");
        ui.SetValue("txtIncome", "+" + ctx.LEVEL_INCOME);
        ui.SetValue("txtGold", player.GetGold().ToString());

        List<string> items = new List<string>(ctx.LEVEL_COLLECTED_ITEMS);
        for (int slot = 1; ; ++slot) {
            IAutoWidget widget = ui.GetWidget("itemCollect" + slot);
            // Past the panel's last slot GetWidget gives a virtual widget.
            if (widget.IsVirtual()) {
                break;
            }
            bool used = slot <= items.Count;
            widget.SetEnable(used);
            if (used) {
                widget.SetValue(mapItem.GetMapItemById(items[slot - 1]).icon);
            }
        }
    }
}
