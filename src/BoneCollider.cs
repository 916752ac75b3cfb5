/*
 * Forwards trigger hits on the bone to DataModel.boneColliderDelegate, where Ball handles them.
 * Safe-tagged hits are dropped until ChangeCollider runs 0.3 seconds after a forwarded hit, and
 * the first hit clears the model's firstCollider flag.
 */
using UnityEngine;

public class BoneCollider : MonoBehaviour {

	public CapsuleCollider capsuleCollider;
	public CapsuleCollider capsuleCollider1;
	public Rigidbody rigid;
	public bool isFlying = false;

	float lastPos = 0;

	void OnCollisionEnter(Collision collision)
	{
        
	}

    public void OnTriggerEnter(Collider other)
	{

		if(isFlying && other.tag == Define.TAG_SAFE)
		{
			return;
		}
		isFlying = true;
		float flyTime = 0.3f;
        if (SingleInstance<DataModel>.Instance.firstCollider)
        {
            SingleInstance<DataModel>.Instance.firstCollider = false;
        }

        Invoke("ChangeCollider", flyTime);

        SingleInstance<DataModel>.Instance.boneColliderDelegate(other);
	}

	public void ChangeCollider()
	{
		isFlying = false;
	}
}
