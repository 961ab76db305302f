/*
 * Shows today's moving distance as up to eight digit sprites with two comma images. Start
 * subscribes to DataInterface.todaysActivityInfo and shows 0 for a null value. SetCount caps the
 * value at 99999999, fills the digits right-aligned from m_Num[7] leftward, and shows commas from
 * thousands and from millions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UniRx;
using app.data;

namespace app.scene.maingame.header
{
	public class TodaysActivity : Scene.Object 
	{
		[SerializeField]
		Image[] m_Num= new Image[8];

		[SerializeField]
		Image[] m_Commma =new Image[2];


		public int movingDistance
		{
			set
			{
				this.SetCount(value);
			}
		}

		public void SetCount(int value)
		{
			if(value >= 99999999)
				value = 99999999;

			int wLenght = value.ToString().Length;

			// Every digit and comma is hidden first, so a shorter number leaves none of the
			// previous digits showing.
			for(int i = 0;i < 8;i++)
				m_Num[i].gameObject.SetActive(false);

			for(int i = 0;i < 2;i++)
				m_Commma[i].gameObject.SetActive(false);

			for(int i = 0; i < wLenght; i++)
			{
				// Digit i is (value % 10^(i+1)) / 10^i; for 12345, i=0 puts 5 in m_Num[7] and i=4
				// puts 1 in m_Num[3]. A value of 0 shows a single 0.
				int wFigure = (int)Mathf.Pow(10,i + 1);
				
				//戦況表示用画像の設定
				m_Num[7-i].sprite = uGUIHelper.GetSprite("Atlas_menu", "num_status_" + (value % wFigure) / (wFigure/10) + "_");
			}

			for(int i = 0; i < wLenght; i++)
			{
				m_Num[7-i].gameObject.SetActive(true);
			}

			// m_Commma[1] appears from 1000, and m_Commma[0] also appears from 1000000.
			if(value >= 1000)
				m_Commma[1].gameObject.SetActive(true);
			if(value >= 1000000)
				m_Commma[0].gameObject.SetActive(true);

		}

		public IEnumerator Start()
		{
						//総戦況の反映
			DataInterface.todaysActivityInfo.Subscribe(
				value=>
				{
					if(value == null) 
					{
						this.movingDistance = 0;
					} 
					else
					{
						this.movingDistance = value.movingDistance;
					}
				}).AddTo(gameObject);

			yield return null;
		}
	}
}
