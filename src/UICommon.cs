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

        int slot = 1;
        foreach (string id in ctx.LEVEL_COLLECTED_ITEMS) {
            IAutoWidget widget = ui.GetWidget("itemCollect" + slot);
            if (widget.IsVirtual()) {
                break;
            }
            widget.SetEnable(true);
            widget.SetValue(mapItem.GetMapItemById(id).icon);
            ++slot;
        }
        // Past the panel's last slot GetWidget gives a virtual widget.
        IAutoWidget rest = ui.GetWidget("itemCollect" + slot);
        while (!rest.IsVirtual()) {
            rest.SetEnable(false);
            ++slot;
            rest = ui.GetWidget("itemCollect" + slot);
        }
    }
}
