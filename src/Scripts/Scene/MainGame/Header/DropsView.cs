/*
 * Header view for the six drop colours. On start it subscribes to the drop stream and pushes each
 * colour's count, server drops plus local drops, to its DropCountDrawer. It then runs an endless
 * loop that drives wipeParam up and down, which the drawers read for their Max fade. A static
 * instance and per-colour locator transforms let other code find where each drop type is shown.
 */
using System.Collections;
using app.data;
using briteren.framework.util;
using UniRx;
using UnityEngine;

namespace app.scene.maingame.header
{
	public class DropsView : Scene.Object
	{
		private static float TIME_MAX = 0.3f;

		/// <summary>
		/// Set in Awake, so it refers to the most recently awakened view.
		/// </summary>
		private static DropsView _instance;
		public static DropsView instance
		{
			get { return _instance; }
		}

		[SerializeField]
		private Transform m_RedDropLocater;
		public Transform redDropLocater { get { return m_RedDropLocater; } }

		[SerializeField]
		private Transform m_BlueDropLocater;
		public Transform blueDropLocater { get { return m_BlueDropLocater; } }

		[SerializeField]
		private Transform m_GreenDropLocater;
		public Transform greenDropLocater { get { return m_GreenDropLocater; } }

		[SerializeField]
		private Transform m_YellowDropLocater;
		public Transform yellowDropLocater { get { return m_YellowDropLocater; } }

		[SerializeField]
		private Transform m_PurpleDropLocater;
		public Transform purpleDropLocater { get { return m_PurpleDropLocater; } }

		[SerializeField]
		private Transform m_RainbowDropLocater;
		public Transform rainbowDropLocater { get { return m_RainbowDropLocater; } }

		[SerializeField]
		private DropCountDrawer	m_RedDropCount;
		public int redDropCount { set { m_RedDropCount.dropCount = value; } }

		[SerializeField]
		private DropCountDrawer	m_BlueDropCount;
		public int blueDropCount { set { m_BlueDropCount.dropCount = value; } }

		[SerializeField]
		private DropCountDrawer	m_GreenDropCount;
		public int greenDropCount { set { m_GreenDropCount.dropCount = value; } }

		[SerializeField]
		private DropCountDrawer	m_YellowDropCount;
		public int yellowDropCount { set { m_YellowDropCount.dropCount = value; } }

		[SerializeField]
		private DropCountDrawer	m_PurpleDropCount;
		public int purpleDropCount { set { m_PurpleDropCount.dropCount = value; } }

		[SerializeField]
		private DropCountDrawer	m_RainbowDropCount;
		public int rainbowDropCount { set { m_RainbowDropCount.dropCount = value; } }

		private float m_WipeParam;
		public float wipeParam
		{
			get { return m_WipeParam; }
			set { m_WipeParam = value; }
		}

		private void Awake()
		{
			_instance = this;
		}

		private IEnumerator Start()
		{
			// Each new drop value is combined with the current local drops before it is split per
			// colour. A change in local drops alone triggers no update here.
			DataInterface.drops.Subscribe(drops=>{
				var localDrops = DataInterface.localDrops;
				var allDrops = drops + localDrops;
				redDropCount = allDrops[Drop.Type.Red];
				blueDropCount = allDrops[Drop.Type.Blue];
				greenDropCount = allDrops[Drop.Type.Green];
				yellowDropCount = allDrops[Drop.Type.Yellow];
				purpleDropCount = allDrops[Drop.Type.Purple];
				rainbowDropCount = allDrops[Drop.Type.Rainbow];
			}).AddTo (gameObject);

			var time = 0.0f;
			var mode = false;

			while (true)
			{
				// Example with 0.1 s frames: wipeParam goes 0, 0.33, 0.67, 1.0. Then time exceeds
				// 0.3, resets, flips the mode and holds for 1 s before falling back from 1 toward
				// 0.
				if (time > TIME_MAX)
				{
					time = 0.0f;
					mode = mode ? false : true;
					yield return wait ( 1f );
				}

				if (!mode)
				{
					wipeParam = time / TIME_MAX;
				}
				else
				{
					wipeParam = 1.0f - (time / TIME_MAX);
				}

				time += Time.deltaTime;

				yield return null;
			}
		}

		/// <summary>
		/// Returns the transform that marks where collected drops of that colour go; any other type
		/// gives null.
		/// </summary>
		public Transform GetCollectDropAllocater(Drop.Type type)
		{
			switch(type)
			{
				case Drop.Type.Red: return redDropLocater;
				case Drop.Type.Blue: return blueDropLocater;
				case Drop.Type.Green: return greenDropLocater;
				case Drop.Type.Yellow: return yellowDropLocater;
				case Drop.Type.Purple: return purpleDropLocater;
				case Drop.Type.Rainbow: return rainbowDropLocater;
			}

			return null;
		}

	}
}
