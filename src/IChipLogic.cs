/*
 * Chip behaviour: destruction as IEnumerator coroutines, type name, matchability, potential, and
 * endangered chips within a stack.
 */
using System.Collections;
using System.Collections.Generic;

public interface IChipLogic
{
    IEnumerator Destroying();
    IEnumerator DestroyingByAward();
    string GetChipType();
    List<Chip> GetDangeredChips(List<Chip> stack);

    bool IsMatchable();

    int GetPotencial();
    Chip chip { get; }
}
