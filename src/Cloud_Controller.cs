/*
 * An empty class whose only content is its Singleton<GooglePlaySavedGamesManager> base.
 */
using UnityEngine;
using SA.Common.Pattern;

public class Cloud_Controller: Singleton<GooglePlaySavedGamesManager> {

}
