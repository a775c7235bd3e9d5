/*
 * Caches textures by resource path, so each is loaded and instantiated once; Init clears the cache
 * without destroying the entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureManager : MonoBehaviour
{
	static	Dictionary<string,Texture> hashTexture = new Dictionary<string, Texture>();
	
    public static void Init()
    {
		hashTexture.Clear();
    }

	//! テクスチャー作成
    public static Texture LoadTexture(string name)
    {
		if(hashTexture.ContainsKey(name) ){
			return	hashTexture[name];
		}

		Texture	work	=	(Texture)GameObject.Instantiate( Resources.Load(name) );
		hashTexture[name] = work;
        return work;
    }

    //! 番号に対応するボタンのテクスチャーを返す
    public static Texture LoadButtonTexture(int bango)
    {
		string	text	=	"Button";

		// Takes the tens and ones digits: 7 gives Button07, 23 gives Button23.
		text += "" + (bango/10);
		text += "" + (bango%10);

		return LoadTexture(text);
    }


}
