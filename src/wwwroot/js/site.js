// Window size for the About and Program timelines, read into WindowDimension.
function getWindowDimensions() {
	return { width: window.innerWidth, height: window.innerHeight };
}

// Saves text as a file in the browser: the anonymous portfolio's download.
function DownloadFile(fileName, text) {
	const link = document.createElement("a");
	link.href = URL.createObjectURL(new Blob([text], { type: "text/plain" }));
	link.download = fileName;
	document.body.appendChild(link);
	link.click();
	link.remove();
	URL.revokeObjectURL(link.href);
}
