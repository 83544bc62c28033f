using Excel=Microsoft.Office.Interop.Excel;

namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// A Excel report basic wrapper class that declared a common
	/// interface for exporting data and forming the report
	/// fomat
	/// </summary>
	public class BasicReportServices:BasicServices
	{
		/// <summary>
		///A place holder for storing the pointer to ReportObjectsManager
		/// </summary>
		protected ReportObjectsManager _rom=null;
		/// <summary>
		/// Constructor
		/// </summary>
		public BasicReportServices()
		{
		}
		/// <summary>
		/// Calucate the excel's character column
		/// address name,the calucate algorithm is simple:
		/// if the character is less than Z just plus one,if
		///the character is current Z we will turn it A and
		/// carry one into the character on its left, then :
		/// Z->AA,AZ->BA,.........AZZ->BAA,BAA->BAB
		/// </summary>
		/// <param name="current">The current character column address</param>
		/// <param name="step">step</param>
		/// <returns>Next character</returns>
		public string NextExcelColumnName(string current,uint step)
		{
			// A null input gives null, and so does any character outside 'A'..'Z' (lowercase
			// included); step 0 returns the input unchanged.
			if(current==null)
				return null;
			char[] c =current.ToCharArray();
			for(uint i=0;i<step;i++)
			{					
				// Each step adds one to the rightmost letter, so "A" with step 3 gives "D".
				c =ConvertColumnName(c,c.Length -1);
				if(c==null)
					break;
			}
			if(c==null)
				return null;
			string retVal ="";
			for(int i=0;i<c.Length ;i++)
				retVal +=c[i].ToString();
			return retVal;
		}
		/// <summary>
		/// 转换字母编号
		/// </summary>
		/// <param name="c">需要转换的字母</param>
		/// <param name="pos">需要转换的位置(0起始)</param>
		/// <returns>The next serial identifier</returns>
		protected char[] ConvertColumnName(char[] c,int pos)
		{
			//
			// Representative for outer-margin of Z
			//
			int      outer =90;
			//
			// Representative for outer-margin 'A'
			//
			int      inner =65;
			//
			// If the position is great than the array itself,or
			// less than zero
			//
			if(pos>c.Length-1 || pos<0)
				return null;
			//
			// Get the char from 
			//
			int tempChar =c[pos];
			// 65..90 are the character codes of 'A'..'Z'.
			if(tempChar>outer || tempChar<inner)
				return null;
			//
			// if the char is less than 'Z'
			// just plus one
			//
			if(tempChar<outer)
			{
				tempChar++;
				c[pos]=(char)tempChar;
				return c;
			}				
			//
			// if the char is equal to 'Z'
			//
			if(tempChar ==outer)
			{
				//
				// If the position is 0,we will 
				// turn to 'AA'
				//
				if(pos==0)
				{
					//
					// Phase 1 : increment the length of
					// this array
					// 
					char[] a  =new char[c.Length +1];
					//
					// Phase 2 : copy all chars from
					// the start position --> the end position-1
					//
					for(int i=1;i<a.Length ;i++)
						a[i]=c[i-1];
					//
					// Phase 3 : Fill the first place
					//
					a[0] =(char)inner;
					//
					// Phase 4 : Transport the effect from
					// the outer scope
					//
					a[1]=(char)inner;
					//
					// Return the new array
					//
					return a;
				}
				// the position is great than zero ,we will
				// realize this recursively
				//
				// Phase 1 : fill the current position with
				//            'A'
				//
				c[pos] =(char)inner;
				//
				// Phase 2 : Move the position left one place
				//
				pos--;
				//
				// Phase 3 : Return the value recursively
				//
				return ConvertColumnName(c,pos);
			}
			return null;
		}
		/// <summary>
		/// 绑定到ReportObjectManager对象
		/// </summary>
		/// <param name="rom">A ReportObjectsManager instance</param>
		public void Attach(ReportObjectsManager rom)
		{
			// if there is any reference
			// detach it first
			if(_rom!=null)
				Detach();

			//
			// Add ref
			//
			_rom =rom;
			// This cast throws unless the subclass implements IExcelReport.
			rom.AddRef((IExcelReport)this);
		}

		/// <summary>
		/// 从ReportObjectsManager对象退绑定
		/// </summary>
		public void Detach()
		{
			if(_rom!=null)
			{
				_rom.ReleaseRef ((IExcelReport)this);
				_rom=null;
			}
		}
		/// <summary>
		/// 停止处理
		/// </summary>
		public void Freeze()
		{
			// we will discare the object referenced
			// to the ReportObjectsManager 
			_rom=null;
		}
	}
}
