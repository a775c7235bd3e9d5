/*
 * Prepares the 16 animation frames of the experience orb as materials. Awake splits a single
 * texture into a 4x4 grid, and each material shows one cell of it. Orbs fetch the frames by index
 * through getMaterial.
 */
using UnityEngine;

public class ExpItemManager : MonoBehaviour {
	
	
	/// <summary>
	/// Must match the 4x4 split below and the 16-frame wrap in ExpItem.
	/// </summary>
	private int TEX_NUM = 16;
	public Material[] exp_material;
	
	void Awake(){
		
		exp_material = new Material[TEX_NUM];
		
		
		// マテリアルをあらかじめ用意しておきます
		
		Color  color = new Color(1,1,1,1);
		Texture texture = (Texture)Resources.Load("True/ItemTex/exp_item");
		int texWidth  = texture.width;
		int texHeight = texture.height;
		
		Vector2 offset;
		Vector2 scale;
		// Each cell covers a quarter of the texture's width and height, in pixels.
		Rect textureRect = new Rect(0, 0, texWidth/4f, texHeight/4f); // 4x4分割
		
		for( int i=0; i<TEX_NUM; i++ ){
			// The offset and scale are in UV units, e.g. on a 512x512 texture cell 5 has offset
			// (0.25, 0.25) and scale (0.25, 0.25).
			offset = new Vector2(textureRect.x / texWidth, textureRect.y / texHeight);
			scale = new Vector2(textureRect.width / texWidth, textureRect.height / texHeight);
			
			// 玉のマテリアル作成
			exp_material[i] = new Material(Shader.Find("Unlit/Transparent"));
			exp_material[i].SetTexture("_MainTex", texture);
			exp_material[i].SetColor("_Color",    color);
			exp_material[i].SetTextureOffset("_MainTex", offset);
			exp_material[i].SetTextureScale("_MainTex", scale);
			
			// After every fourth cell the rectangle returns to x = 0 and moves up one row, filling
			// the grid row by row.
			if( i % 4 == 3 ){
				textureRect.x = 0;
				textureRect.y += textureRect.height;
			}
			else {
				textureRect.x += textureRect.width;
			}
		}
	}


	/* 
	 * マテリアルを取得する
	 */
	public Material getMaterial( int index ){
		// The index must be 0..15; other values throw.
		return exp_material[index];
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
