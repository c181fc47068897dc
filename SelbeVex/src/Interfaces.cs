using System.Net.Sockets;
using System.Windows.Forms;

namespace SelbeVex
{
	/// <summary>
	/// Every object that is using a socket for communication, and
	/// wish to join a socket selection quene, should implement this
	/// interface.
	/// When method OnDataArrive was called, the object should do the
	/// real job to handle data, if it returns false, the SocketDispatcher
	/// will remove this socket from selection quene automatically
	/// 
	/// When method OnSocketSelectError was called, the object may do
	/// its own job to handle it, but SocketDispatcher will call 
	/// DelSocket(Socket socket) to remove this socket from selection 
	/// quene anyway.
	/// </summary>
	public interface ISocketDispatch
	{
		object Owner{get;}
        
		//return true:need to continue loop.
		//       false:need to stop loop.
		bool OnDataArrive(Socket s);
		void OnSocketSelectError();
		void OnSocketInitError();
        
	}

	/// <summary>
	/// IMainForm provide a standard interface,
	/// so other class can get main form info without
	/// call back all properities of main form
	/// i.e.e provide all infomations about main form
	/// </summary>
	public interface IMainForm
	{
		Form Form{get;}
    
		MainMenu MainMenu{get;}
		ToolBar ToolBar{get;}
		TreeView TreeView{get;}
		SelnoviaTreeViewManager SelnoviaTreeViewManager{get;}
		Panel MainPanel{get;}
		RichTextBox HelpRichTextBox{get;}

		void UpdateProgressBar(object sender, UpdateProgressBarEventArgs e);
		void UpdateStatusBarMessage(object sender, StringEventArgs e);
	}
}
