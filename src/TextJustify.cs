/*
 * Lays out a string as a flat mesh of textured glyph quads inside a rectangle, and fades the quads
 * by how far the object has moved. Setting text picks one of two layout passes. UpdateText wraps
 * at spaces and stretches the gaps of each full line to the box width, while UpdateTextAsian may
 * wrap at any character. Both passes clear the shared vertex, normal, color, uv and index lists
 * and move the caret karetka through InsertChar and InsertSpace. They then hand the lists to
 * CreateTextMesh and finish with UpdateBlend, which Update calls again whenever the local position
 * drifts more than 0.01 from the one captured in Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TextJustify : MonoBehaviour
{
   public float lineSpacing;
   public Font _Font;
   public Bounds _Bounds;

   [HideInInspector]
   public string _Text;

   private MeshFilter meshFilter;
   private Mesh mesh;
   private List<Vector3> vertices = new List<Vector3>();
   private List<Vector3> normals = new List<Vector3>();
   private List<Color> colors = new List<Color>();
   private List<Vector2> uvs = new List<Vector2>();
   private List<int> indicies = new List<int>();
   private Vector3 karetka;
   private float real_size = 1f;
   private float total_height;
   public float size = 1f;
   private Bounds _Bounds2;
   private Vector3 org_pos;
   public bool UseBlend;
   public float ta;
   public float taa;
   public float tb;

   public bool AsiaMode;


   void Start()
   {
      // Start saves a copy of the box and the starting local position. Every fade is measured
      // against org_pos, so text set before Start runs blends against a zero position.
      _Bounds2 = _Bounds;
      org_pos  = transform.localPosition;
      // Registers the empty dupa method as the font's texture rebuild callback, so no relayout is
      // started from here.
      _Font.textureRebuildCallback = new Font.FontTextureRebuildCallback( dupa );
		
   }
   

	public void dupa()
	{
	}
	
	void Update()
	{
		if( Vector3.Distance( org_pos, transform.localPosition ) > .01f )
		{
			UpdateBlend();
		}
	}
   
   private string[] split_data = { " " };
   /// <summary>
   /// Split tries the separators in array order at each position, so listing \r\n first keeps a
   /// Windows line ending from leaving a stray carriage return in a line.
   /// </summary>
   private string[] split_data2 = {"\r\n","\n"};

   /// <summary>
   /// Assigning text is what rebuilds the mesh. AsiaMode is read only at that moment, so toggling
   /// it has no effect until the next assignment.
   /// </summary>
   public string text
   {
      get { return _Text; }
      set 
      {
         _Text = value;
		   if( AsiaMode )
		   {
			   UpdateTextAsian();
		   }
		   else
		   {
			   UpdateText();
		   }
      }
   }

   public float height
   {
      get { return total_height; }
   }

   public float bounds_height
   {
      get { return _Bounds.size.y; }
   }
   
   [ContextMenu("UpdateBlend")]
   public void UpdateBlend()
   {
		float a_height = org_pos.y;
		float b_height = transform.localPosition.y;

		// blend_current_y caches the last y that was faded for, so repeated calls at the same
		// height skip the color loop. CreateTextMesh resets it so the call after a rebuild runs.
		if( Mathf.Abs( blend_current_y - b_height ) < .01f )
		{
			return;
		}

		blend_current_y = b_height;
		
		for( int j = 0; j != colors.Count; j++ )
		{
			{
				Color c = Color.white;
				// With org_pos.y 0, a move to y 2 and a vertex at y -1, l is 0 + 1 - 2 = -1. The
				// else branch makes it 1 + taa, and with taa 0 and tb 2 the alpha is 1 - 1 = 0.
				float l = a_height - vertices[j].y - b_height;

				// The two signs of l get separate offsets, ta subtracted on one side and taa added
				// on the other, so the fade edge can sit differently above and below.
				if( l > 0 )
				{
					l = Mathf.Abs( l ) - ta;
				}
				else
				{
					l = Mathf.Abs( l ) + taa;
				}

				c.a = Mathf.Clamp01( 1 - Mathf.Pow( l, tb ) ); 

				if( !UseBlend ) // bez efektu zanikania, wszystko widoczne
				{
					c.a = 1f;
				}

				colors[j] = c;
			}
		}

		// Only the color array is pushed, so fading never changes geometry. Before the first build
		// mesh is null and only the list changes.
		if( mesh != null ) mesh.colors = colors.ToArray();
   }
   
   public System.Action<Dupa> onTextUpdated;

   public void setOnTextUpdatedHandler(Action<Dupa> a)
   {
      onTextUpdated = a;
   }
   
   
   public void UpdateText()
   {
      // Each line break starts a block that is wrapped on its own. A blank line still moves the
      // caret down one line.
      var _lines = _Text.Split( split_data2, StringSplitOptions.None ); 
      
      Bounds newBounds = new Bounds(_Bounds.center, Vector3.Scale(transform.lossyScale, _Bounds.size));

      vertices.Clear();
      normals.Clear();
      colors.Clear();
      uvs.Clear();
      indicies.Clear();

      // Glyph metrics are multiplied by real_size, which is size times 0.1; with size 1, a glyph
      // 10 wide takes 1 unit. The caret starts at the box's top-left.
      real_size = size * 0.1f;
      karetka = new Vector3( _Bounds.min.x, _Bounds.max.y, 0 );

      CharacterInfo c = new CharacterInfo();
      
      _Font.GetCharacterInfo( ' ', out c );
      float space_width = c.width * real_size;
      total_height = 0;

      for( int j = 0; j != _lines.Length; j++ )  // ekrany
      {
         var _spaces = _lines[j].Split( split_data, StringSplitOptions.None ); 

         List<sTextLine> m_Lines = new List<sTextLine>();
         m_Lines.Add( new sTextLine() );
         
         for( int i = 0; i != _spaces.Length; i++ ) // slowa
         {
            float _width = 0f;

            string _word = _spaces[ i ];
            for( int k = 0; k < _word.Length; k++ )
            {
               _Font.GetCharacterInfo( _word[k], out c );
               _width += c.width * real_size;
            }

            _width += space_width;

            // A word moves to a new line when it would reach the box width. Its measured width
            // includes one trailing space, so in a box 10 wide, a line at 8 cannot take a word
            // measuring 2.
            if( m_Lines[ m_Lines.Count - 1 ].width + _width >= _Bounds.size.x )
            {
               m_Lines.Add( new sTextLine() );
            }

            m_Lines[ m_Lines.Count - 1 ].line_words.Add( i );
            m_Lines[ m_Lines.Count - 1 ].width += _width;
            
         }

         foreach( var _line in m_Lines ) // wiersze
         {
            var line_words = _line.line_words;
            // Spare width is shared between the gaps. A box 10 wide and a line width of 8.5, with
            // a 0.5 trailing space and 3 words, gives (10 - 8) / 2 = 1 extra per gap, so the last
            // word ends on the box edge.
            float add_space = ( _Bounds.size.x - ( _line.width - space_width) ) / ( line_words.Count - 1 );

            // The last line of each block is left ragged, with plain spaces.
            if( _line == m_Lines[ m_Lines.Count - 1 ] )
            {
               add_space = 0;
            }

            foreach( var _word_id in line_words )
            {
               string _word = _spaces[ _word_id ];
               for( int k = 0; k < _word.Length; k++ )
               {
                  InsertChar( _word[k] );   
               }
               InsertSpace( add_space + space_width );
            }
            
            karetka.x = _Bounds.min.x;
            // Each wrapped line drops the caret by 45 scaled units, which is 4.5 with size 1.
            karetka.y -= real_size * 45;
         }
         
         
      }

      CreateTextMesh();
      UpdateBlend();
   }

	public void UpdateTextAsian()
	{
		var _lines = _Text.Split( split_data2, StringSplitOptions.None ); 
		
		Bounds newBounds = new Bounds(_Bounds.center, Vector3.Scale(transform.lossyScale, _Bounds.size));
		
		vertices.Clear();
		normals.Clear();
		colors.Clear();
		uvs.Clear();
		indicies.Clear();
		
		real_size = size * 0.1f;
		karetka = new Vector3( _Bounds.min.x, _Bounds.max.y, 0 );
		
		CharacterInfo c = new CharacterInfo();
		
		_Font.GetCharacterInfo( ' ', out c );
		float space_width = c.width * real_size;
		total_height = 0;

		for( int j = 0; j != _lines.Length; j++ )  // ekrany
		{
			string _word = _lines[ j ];
			
			float _width = 0f;

			for( int i = 0; i != _word.Length; i++ )
			{
				_Font.GetCharacterInfo( _word[i], out c );
				
				// Any character can start a new line here, once adding its width would reach the
				// box width. The counter restarts at zero for the moved character.
				if( _width + c.width * real_size >= _Bounds.size.x )
				{
               karetka.x = _Bounds.min.x;
               karetka.y -= real_size * 45;
					_width = 0;
				}
				
				InsertChar( _word[i] );   
					
					_width += c.width * real_size;
			}
         
			karetka.x = _Bounds.min.x;
         karetka.y -= real_size * 45;
		}
		
		CreateTextMesh();
		UpdateBlend();
	}

   private void InsertSpace( float width )
   {
      karetka.x += width;
   }

   private void InsertChar( char _char )
   {
      Vector3 a = Vector3.zero;
      Vector3 b = Vector3.zero;
      Vector3 c = Vector3.zero;
      Vector3 d = Vector3.zero;
      
      Vector2 uv = Vector2.zero;
      Vector3 normal = -Vector3.forward;
      
      // i is the index of the first of the four new vertices, used by the two triangles below.
      int i = vertices.Count;

      CharacterInfo _c = new CharacterInfo();

      _Font.GetCharacterInfo( _char, out _c );

      a = new Vector3( _c.vert.xMin, _c.vert.yMin, 0 );
      b = new Vector3( _c.vert.xMax, _c.vert.yMin, 0 );
      c = new Vector3( _c.vert.xMax, _c.vert.yMax, 0 );
      d = new Vector3( _c.vert.xMin, _c.vert.yMax, 0 );
      
      // Glyph corners come from the font's vert rect, scaled by real_size and placed relative to
      // the caret.
      a = karetka + a * real_size;
      b = karetka + b * real_size;
      c = karetka + c * real_size;
      d = karetka + d * real_size;
      
      vertices.Add( a );
      vertices.Add( b );
      vertices.Add( c );
      vertices.Add( d );
      
      colors.Add( Color.white );
      colors.Add( Color.white );
      colors.Add( Color.white );
      colors.Add( Color.white );
      
      normals.Add( normal );
      normals.Add( normal );
      normals.Add( normal );
      normals.Add( normal );
      
      // Flipped glyphs take their uv corners in a rotated order, so the quad still shows the glyph
      // upright.
      if( _c.flipped )
      {
         // flipped, wrzucamy punkty jako true
         uv = new Vector2( _c.uv.xMax, _c.uv.yMin );
         uvs.Add( uv );
         uv = new Vector2( _c.uv.xMax, _c.uv.yMax );
         uvs.Add( uv );
         uv = new Vector2( _c.uv.xMin, _c.uv.yMax );
         uvs.Add( uv );
         uv = new Vector2( _c.uv.xMin, _c.uv.yMin );
         uvs.Add( uv );
      }
      else
      {
         // normal
         uv = new Vector2( _c.uv.xMin, _c.uv.yMax );
         uvs.Add( uv );
         uv = new Vector2( _c.uv.xMax, _c.uv.yMax );
         uvs.Add( uv );
         uv = new Vector2( _c.uv.xMax, _c.uv.yMin );
         uvs.Add( uv );
         uv = new Vector2( _c.uv.xMin, _c.uv.yMin );
         uvs.Add( uv );
      }
      
      // Two triangles, a-b-c and a-c-d, cover the quad. Colors, normals and uvs are added in the
      // same corner order, so index i+n matches on every list.
      indicies.Add( i );
      indicies.Add( i + 1 );
      indicies.Add( i + 2 );
      
      indicies.Add( i );
      indicies.Add( i + 2 );
      indicies.Add( i + 3 );
      
      // The caret advances by the glyph's width, scaled the same way as its corners.
      karetka += Vector3.right * _c.width * real_size;
      
   }
   
   private void CreateTextMesh()
   {
      meshFilter = GetComponent<MeshFilter>();
      // The mesh is created once and reused. Clear empties it before the new arrays are assigned,
      // since triangles must refer to vertices already present.
      if( mesh == null ) mesh = new Mesh();
      
      mesh.Clear();
      
      mesh.vertices = vertices.ToArray();
      mesh.normals = normals.ToArray();
      mesh.colors = colors.ToArray();
      
      mesh.uv = uvs.ToArray();
      
      mesh.triangles = indicies.ToArray();
      mesh.RecalculateBounds();
      
      meshFilter.mesh = mesh;
      
      // total_height comes from the recalculated bounds, so it spans the drawn glyphs, not the
      // box.
      total_height = mesh.bounds.size.y;
      blend_current_y = -124;
   }

   private float blend_current_y;
   
   /// <summary>
   /// In the editor, draws the box scaled by the world scale, plus a small sphere as a corner
   /// marker.
   /// </summary>
   void OnDrawGizmos()
   {
      Bounds newBounds = new Bounds(_Bounds.center, Vector3.Scale(transform.lossyScale, _Bounds.size));
      Gizmos.DrawWireCube( transform.position + _Bounds.center, newBounds.size );
      Gizmos.DrawWireSphere( transform.position + _Bounds.center + new Vector3( newBounds.min.x, newBounds.max.y ), 0.1f );
   }


   /// <summary>
   /// Holds one wrapped line: the sum of its word widths, trailing spaces included, and the indexes
   /// of its words in the split array.
   /// </summary>
   public class sTextLine
   {
      public float width;
      public List<int> line_words = new List<int>();
   }
   
}
