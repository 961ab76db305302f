/*
 * Empty base for radar target views; it derives from Scene.Object so targets can reach the main
 * scene.
 */
using System;
using briteren.framework.util;
using briteren.framework.resource;
using briteren.framework;

namespace app.scene.maingame.radar.target
{
	public class View : Scene.Object
	{

	}

}
