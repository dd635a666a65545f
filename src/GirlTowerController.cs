/*
 * A ScrollableBase with no behaviour of its own; scrolling is entirely inherited.
 */
using UnityEngine;
using PathologicalGames;

public class GirlTowerController : ScrollableBase
{
    //	Constructor
    public GirlTowerController()
    {

    }
}
