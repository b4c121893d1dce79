/*
 * Loads the string table once, when instance is first used, into a dictionary keyed by row index.
 * GetString returns a row's text in the current language.
 */
using System.Collections.Generic;

// 문자열 테이블 (progressStringSet). 현재 언어(ProgressGlobalData.lang)의 문장을 돌려준다.
public class ProgressStringSet
{
	private static ProgressStringSet mInstance = null;
	public static ProgressStringSet instance
	{
		get
		{
			if( mInstance == null )
				mInstance = new ProgressStringSet();
			return mInstance;
		}
	}

	private Dictionary<int, xmlProgressStringSet> table = new Dictionary<int, xmlProgressStringSet>();

	public ProgressStringSet()
	{
		List<xmlProgressStringSet> rows = MonoXmlParser.Read<xmlProgressStringSet>("progressStringSet");
		// Rows with a duplicate index overwrite earlier ones, so the last such row wins.
		for( int i = 0; i < rows.Count; i++ )
			table[rows[i].index] = rows[i];
	}

	public string GetString(int index)
	{
		xmlProgressStringSet row;
		// An unknown index gives an empty string instead of throwing.
		if( !table.TryGetValue( index, out row ) )
			return string.Empty;

		string text;
		switch( ProgressGlobalData.instance.lang )
		{
			case GameLanguege.kr: text = row.kr; break;
			case GameLanguege.jp: text = row.jp; break;
			default: text = row.en; break;
		}
		return string.IsNullOrEmpty( text ) ? ( row.en ?? string.Empty ) : text;	// kr/jp 가 비어 있으면 영어
	}
}
