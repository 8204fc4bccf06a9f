using UnityEngine;

/// <summary>
/// Copies gameTexture into inGameTexture on Awake, then corrupts inGameTexture on demand;
/// gameTexture is only read, so reinitialising restores the clean image.
/// </summary>
public class TextureManager : MonoBehaviour 
{
    public Texture2D gameTexture;
    public Texture2D inGameTexture;

    public int rgbIterations = 10;
    public int flipIterations = 1;
    public int blockSize = 8;
    

    private void Awake()
    {
        Initialize();
    }

    [ContextMenu ("Initialisation")]
    private void Initialize()
    {
        var t = gameTexture.GetPixels();
        inGameTexture.SetPixels(t);
        inGameTexture.Apply();
    }

    /// <summary>
    /// Block swaps run before channel mixing, and Apply is called once at the end so all pixel
    /// edits upload to the GPU together.
    /// </summary>
    public void Bug()
    {
        for ( int i = 0; i < flipIterations; i++ )
        {
            HugeOffset();
        }
        
        for ( int i = 0; i < rgbIterations; i++ )
        {
            ChangeTexture();
        }
        inGameTexture.Apply();
    }
    private void HugeOffset()
    {
        // Keeping the block origin below (side / blockSize - 1) * blockSize keeps every block
        // inside the texture; with width 64 and blockSize 8, x origins fall in 0..55.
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
        // Random.Range with int bounds excludes the upper bound, so positions stay within
        // 0..width-1 and 0..height-1.
        int2 pos = returnRandomPos ( inGameTexture.width, inGameTexture.height );
        Color c = inGameTexture.GetPixel ( pos.x, pos.y );


        int2 pos2 = returnRandomPos ( inGameTexture.width, inGameTexture.height );
        Color n;
        
        int2 p = pos2;

        /// On change les canaux de couleurs
        /// Le canal original est attribué à un index différent

        n = inGameTexture.GetPixel(pos2.x, pos2.y);
        n.r = c.r;
        // The red of the source pixel goes one pixel right of pos2, wrapping to column 0.
        p.x++;

        if ( p.x >= inGameTexture.width )
        {
            p.x = 0;
        }

        inGameTexture.SetPixel(p.x, p.y, n);

        n = inGameTexture.GetPixel(pos2.x, pos2.y);
        n.g = c.g;
        // Stepping back from the right neighbour returns to pos2's column, so green lands on pos2.
        p.x--;
        if (p.x < 0)
        {
            p.x = inGameTexture.width - 1;
        }
        inGameTexture.SetPixel(p.x, p.y, n);

        n = inGameTexture.GetPixel(pos2.x, pos2.y);
        n.b = c.b;

        // Blue lands one row below, in the column left in p.x by the green step.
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

    /// <summary>
    /// Reference type, so assigning it shares the object: p and pos2 are the same instance and both
    /// move with each step.
    /// </summary>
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
