/*
 * Keeps a networked object's transform in sync through Photon. The owning client writes its
 * position and rotation on each serialize pass. Other clients store the received values, and
 * Update eases the local transform toward them.
 */
using UnityEngine;

	public class Netmove : Photon.MonoBehaviour
	{
			
			private float lastUpdateTime;
			private Vector3 realPosition = Vector3.zero;
			private Quaternion realRotation = Quaternion.identity;



			void Start()
			{
				realPosition = transform.position;
				realRotation = transform.rotation;
			}
			// Update is called once per frame
			void Update()
			{
					
						if (photonView.isMine) {

						} else {

				
								// Each frame covers 10% of the remaining gap, so 10 units away
								// becomes 9 after one frame.
								transform.position = Vector3.Lerp (transform.position, realPosition, 0.1f);
								
				transform.rotation = Quaternion.Lerp(transform.rotation, realRotation, 0.1f);

				
						}
			}
			
			public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
			{


				if (stream.isWriting)
				{
						//We own this player: send the others our data
				          
						stream.SendNext(transform.position);
						stream.SendNext(transform.rotation);

				}
				else
				{

						//Network player, receive data

						realPosition = (Vector3)stream.ReceiveNext();
						// Values must be read in the same order they were written: position, then
						// rotation.
						realRotation = (Quaternion)stream.ReceiveNext();
				
				}
			}


	}
