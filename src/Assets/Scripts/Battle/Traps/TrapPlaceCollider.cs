/*
 * Placement check for a trap being positioned: it counts overlaps with the traps wall colliders
 * and reports canBePlaced as false, with a red arrow, while the count is above zero. Mines and
 * FingerOfTranclucation ignore walls and stay placeable.
 */
using UnityEngine;

public class TrapPlaceCollider : MonoBehaviour {
	
	public SpriteRenderer view;
	
	public GameObject arrowPrefab;
	
	private TrapPlaceArrow arrow;

	private int collidersCount = 0;

	private bool _canBePlaced = true;
	
	private TrapLevelData _data;

	public void init(TrapLevelData data_) {
		_data = data_;

		if(_data.trapType == TrapLevelData.Type.Mine || _data.trapType ==
			TrapLevelData.Type.FingerOfTranclucation)
		{
			_canBePlaced = true;
		}		

		GameObject arrowObj = Instantiate(arrowPrefab, transform.position, Quaternion.identity) as GameObject;
		arrowObj.transform.parent = transform;

		arrow = arrowObj.GetComponent<TrapPlaceArrow>();
		arrow.activate(view);
	}	
	
	void OnTriggerEnter2D(Collider2D c) {

        // Also ignores contacts that arrive before init sets _data.
        if (_data == null || _data.trapType == TrapLevelData.Type.Mine || _data.trapType ==
			TrapLevelData.Type.FingerOfTranclucation)
		{
			return;
		}
		
		int index = System.Array.IndexOf(States.State<BattleState>().trapsWall.colliders, c);
		
		if(index != -1) {
			
			_canBePlaced = false;			
			// The count handles several walls at once: entering walls A and B gives 2, leaving A
			// leaves 1 with the arrow still red, and leaving B returns to 0 and green.
			collidersCount ++;
			 
			arrow.deactivate();
		}
	}
	
	void OnTriggerExit2D(Collider2D c) {
		
        if (_data == null || _data.trapType == TrapLevelData.Type.Mine || _data.trapType ==
			TrapLevelData.Type.FingerOfTranclucation)
		{
			return;
		}
		
		int index = System.Array.IndexOf(States.State<BattleState>().trapsWall.colliders, c);
		
		if(index != -1) {	
			collidersCount --;
		}	
		
		if(collidersCount == 0) {
			_canBePlaced = true;
			arrow.activate();
		}
	}	
	
	public bool canBePlaced() {
		return _canBePlaced;
	}	
}
