using UnityEngine;

/// <summary>
/// Space-key test version of TextureManager's glitch, showing inGameTexture on this renderer's
/// material.
/// </summary>
public class testColorOffset : MonoBehaviour 
{
    public Texture2D gameTexture;
    public Texture2D inGameTexture;
    Material m;

    public int iterations = 10;
    public int blockSize = 8;

    
    private void Awake()
    {
        var t = gameTexture.GetPixels();
        inGameTexture.SetPixels(t);

        
        m = renderer.material;
        m.mainTexture = inGameTexture;

        inGameTexture.Apply();

      
        
    }

	private void Update () 
    {
        if ( Input.GetKeyDown(KeyCode.Space ) )
        {
            HugeOffset();
            for (int i = 0; i < iterations; i++ )
            {
                ChangeTexture();
            }
            inGameTexture.Apply();
        }
	}

    private void HugeOffset()
    {
        // Block origins stay below (side / blockSize - 1) * blockSize, so 8-pixel blocks on a
        // 64-wide texture start at x 0..55.
        int range = (inGameTexture.width / blockSize) - 1;
        int rangeY = (inGameTexture.height / blockSize) - 1;


        // On génère les deux blocs en fonction de la taille de la texture
        // Afin d'éviter les pixels noirs sur les bords
        int2 offset1 = returnRandomPos ( range * blockSize, rangeY * blockSize);
        int2 offset2 = returnRandomPos(range * blockSize, rangeY * blockSize);

        Color[] t1 = inGameTexture.GetPixels(offset1.x, offset1.y, blockSize, blockSize);
        Color[] t2 = inGameTexture.GetPixels(offset2.x, offset2.y, blockSize, blockSize);

        /// On échange les deux blocs
        inGameTexture.SetPixels(offset1.x, offset1.y, blockSize, blockSize, t2);
        inGameTexture.SetPixels(offset2.x, offset2.y, blockSize, blockSize, t1);
        
    }

    private void ChangeTexture()
    {
        // Ranges exclude the upper bound, so positions lie within the texture.
        int2 pos = returnRandomPos ( inGameTexture.width, inGameTexture.height );
        Color c = inGameTexture.GetPixel ( pos.x, pos.y );


        int2 pos2 = returnRandomPos ( inGameTexture.width, inGameTexture.height );
        Color n;
        
        // int2 is a class, so p and pos2 share one instance and both move with each step.
        int2 p = pos2;

        /// On change les canaux de couleurs
        /// Le canal original est attribué à un index différent

        n = inGameTexture.GetPixel(pos2.x, pos2.y);
        n.r = c.r;
        p.x++;

        if ( p.x >= inGameTexture.width )
        {
            p.x = 0;
        }

        inGameTexture.SetPixel(p.x, p.y, n);

        n = inGameTexture.GetPixel(pos2.x, pos2.y);
        n.g = c.g;
        p.x--;
        if (p.x < 0)
        {
            p.x = inGameTexture.width - 1;
        }
        inGameTexture.SetPixel(p.x, p.y, n);

        n = inGameTexture.GetPixel(pos2.x, pos2.y);
        n.b = c.b;

        p.y--;
        if (p.y < 0)
        {
            p.y = inGameTexture.height - 1;
        }
        inGameTexture.SetPixel(p.x, p.y, n);
    }

    private int2 returnRandomPos( int _range1, int _range2)
    {
        return new int2( Random.Range(0, _range1 ), Random.Range(0, _range2 ));
    }

    [System.Serializable]
    public class int2
    {
        public int x;
        public int y;

        public int2(){}

        public int2( int _x, int _y )
        {
            x = _x;
            y = _y;
        }
    }
}
