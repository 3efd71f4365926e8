// Stand-in for the BlazorInputFile package, which the registry does not serve:
// it hands on to ASP.NET Core's built-in InputFile and passes the chosen files on as IFileListEntry.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorInputFile
{
	public interface IFileListEntry
	{
		Stream Data { get; }
	}

	public class InputFile : ComponentBase
	{
		[Parameter]
		public EventCallback<IFileListEntry[]> OnChange { get; set; }

		[Parameter(CaptureUnmatchedValues = true)]
		public Dictionary<string, object> AdditionalAttributes { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputFile>(0);
			builder.AddMultipleAttributes(1, AdditionalAttributes);
			builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, Change));
			builder.CloseComponent();
		}

		private Task Change(InputFileChangeEventArgs e)
		{
			return OnChange.InvokeAsync(e.GetMultipleFiles().Select(file => (IFileListEntry)new FileListEntry(file)).ToArray());
		}

		private class FileListEntry : IFileListEntry
		{
			private readonly IBrowserFile _file;

			public FileListEntry(IBrowserFile file)
			{
				_file = file;
			}

			public Stream Data => _file.OpenReadStream();
		}
	}
}
