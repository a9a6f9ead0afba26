/*
 * Toggle that shows the popup for getting more attribute points.
 */
using UnityEngine;

public class ShowMoreAtt : ShowToggle<GetMoreAttPoints>
{
}
