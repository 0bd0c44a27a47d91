/*
 * On the first bullet hit, drops one random reward prefab, picking an index different from
 * Done_GameController.Instance.shipNo and storing it there; later hits drop nothing.
 */
using UnityEngine;

public class RewardPlane : MonoBehaviour {

	public GameObject[] reward;

	private int rewardsDropped;

	void OnTriggerEnter(Collider other)
	{
		if(rewardsDropped == 0)
		{
			if(other.tag == "Bullet")
			{
				
				int i = Random.Range(0, reward.Length);
				while(true)
				{
					if(i == Done_GameController.Instance.shipNo)
					{
						i = Random.Range(0, reward.Length);
					}else
					{
						Done_GameController.Instance.shipNo = i;
						break;
					}
				}
				Instantiate(reward[i], transform.position, Quaternion.identity);
				rewardsDropped = 1;
			}
		}
	}
}
