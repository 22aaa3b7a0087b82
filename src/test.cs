/*
 * A test MonoBehaviour driven by key presses. G spawns Num copies of the prefab here, each with a
 * LineInterpolator set to its forward direction, and FixedUpdate adds each interpolator's Displace
 * to its copy. Other keys trigger a camera shake or an audio clip, and the AudioManager is ticked
 * every frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BeldeVia
{
	public class test : MonoBehaviour
	{
		public GameObject prefab;
		public int Num;
		public float Dist;
		public float Speed;
		private int mTimes = 0;
		private int mStartDegree = 0;
		private int mRotateDegree = 0;
		List<GameObject> mSphereList = new List<GameObject>();
		List<LineInterpolator> mInterpolatorList = new List<LineInterpolator>();

		void Awake()
		{
		}
		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
			 
			if(Input.GetKeyDown(KeyCode.I) && Input.GetKeyDown(KeyCode.L))
			{
				Singleton<CameraManager>.Instance.AddShakeEffect(0.2f, 0.7f, true, false);
			}
			if(Input.GetKeyDown(KeyCode.G))
			{
				for(int i = 0; i < Num; i++)
				{
					GameObject o = Instantiate(prefab, transform.position, Quaternion.Euler(0, mStartDegree + i * mRotateDegree, 0)) as GameObject;
					mSphereList.Add(o);
					LineInterpolator li = new LineInterpolator();
					li.Init(Dist, o.transform.forward, Speed, 0);
					mInterpolatorList.Add(li);
				}
			}
			if(Input.GetKeyDown(KeyCode.P))
			{
				Singleton<AudioManager>.Instance.Play("BGM", 3);
			}
			else if(Input.GetKeyDown(KeyCode.O))
			{
				Singleton<AudioManager>.Instance.Play("GainCoin", 3);
			}
			if(mInterpolatorList.Count != 0)
			{
				// Once anything has spawned, mTimes rises by one each frame up to Num. With Num 3
				// it goes 1, 2, 3, so one more copy starts moving each frame.
				mTimes = Mathf.Clamp(mTimes + 1, 1, Num);
			}
			Singleton<AudioManager>.Instance.Update(Time.deltaTime);
		}

		void FixedUpdate()
		{
			// Both lists are filled in step, so entry i of each belongs to the same spawned copy.
			for(int i = 0; i < mTimes; i++)
			{
				mInterpolatorList[i].Interpolate(Time.fixedDeltaTime);
				Transform trans = mSphereList[i].transform;
				trans.position += mInterpolatorList[i].Displace;
			}
		}
	}
}
