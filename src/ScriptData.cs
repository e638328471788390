/*
 * Loads an event or album script table and turns every row into a Data step, kept in table order
 * in scriptDataList. Each Data reads nine fixed column positions, converting the action, pose and
 * sound columns to enums and the loop column to a flag. The folder the table is loaded from is
 * chosen by the event type passed to the constructor.
 */
using System.Collections.Generic;
using Cymemex.Framework;

public class ScriptData
{
	/// <summary>
	/// Filled once by the constructor; entries appear in the same order as the table rows.
	/// </summary>
	public List<Data> scriptDataList = new List<Data>();

	private Db scriptDb;

    public enum ActionType
    {
        NONE = 0,
        MSG = 1,
        LOAD_BG = 2,
        LOAD_CHARA = 3,
        LOAD_STILL = 4,
        LOAD_BGM = 5,
        END = -1
    }

    public enum PoseType
    {
        None = 0,
        PoseA = 1,
        PoseB = 2,
        PoseC = 3,
        PoseD = 4,
    }

	public class Data
	{

        // member
		public int			  id                { get; private set; }
        public ActionType     type              { get; private set; }
		public string         name              { get; private set; }
        public string         message           { get; private set; }
        public PoseType       pose_type         { get; private set; }
        public int            expression_type   { get; private set; }
        public string         filename          { get; private set; }
        public MST_SOUND.ROW  se                { get; private set; }
        public bool           is_se_loop        { get; private set; }

		/// <summary>
		/// Column positions are fixed literals: 0 id, 1 type, 2 name, 3 message, 4 pose, 5
		/// expression, 6 filename, 7 se, 8 loop.
		/// </summary>
		public Data( Db db ,int _id )
		{
			id                  = db.getInt ( _id , 0 );
            type                = (ActionType)db.getInt( _id, 1 );
			name                = db.getStr ( _id, 2 );
            message             = db.getStr ( _id, 3 );
            pose_type           = (PoseType)db.getInt( _id, 4 );
            expression_type     = db.getInt ( _id, 5 );
            filename            = db.getStr ( _id, 6 );
            se                  = (MST_SOUND.ROW)db.getInt ( _id, 7 );
            // Only a stored 1 counts as looping; 0 or any other value gives false.
            is_se_loop          = db.getInt ( _id, 8 ) == 1 ? true : false;

		}

        // デバック
		public void PrintDebug()
		{
			UnityEngine.Debug.LogFormat( "[id : {0}]\n[type : {1}]\n[name : {2}]\n[message : {3}]\n[expression_type : {4}]\n[filename : {5}]\n[se : {6}]\n[loop : {7}]",
				id , type , name , message , expression_type , filename , se, is_se_loop );
		}
	}



	public ScriptData( AdventurManager.EventType type , string filename )
	{
        // Album scripts come from Db/album_script/; Event and every other type fall back to
        // Db/ev_script/.
        switch( type )
        {
            case AdventurManager.EventType.Event :
                this.scriptDb = new Db( "Db/ev_script/" + filename );
            break;


            case AdventurManager.EventType.Album :
                this.scriptDb = new Db( "Db/album_script/" + filename );
            break;

            default :
                this.scriptDb = new Db( "Db/ev_script/" + filename );
            break;
        }


		for(int i = 0 ; i < scriptDb.count ; ++i)
		{
			scriptDataList.Add( new Data( scriptDb , i ) );
		}      
	}
}
