-- Version check run after the data pack is in place: no update is offered, so the update is complete.
Version = {}

function Version.OnVersion()
	Extension.ExtensionUtil.GetAppManager():NotifyUpdateComplete()
end
